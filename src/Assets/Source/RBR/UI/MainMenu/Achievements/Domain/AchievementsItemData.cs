using System;
using RBR.UI;

namespace Assets.Source.RBR.UI.MainMenu.Achievements.Domain
{
    /// <summary>
    /// One achievement from the title data: reaching StarsAmount stars earns CoinsAmount coins once.
    /// </summary>
    [Serializable]
    public sealed class AchievementsItemData
    {
        public Level Level;
        public int StarsAmount;
        public int CoinsAmount;
    }
}
