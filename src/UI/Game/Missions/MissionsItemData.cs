using System;

namespace RBR.UI.Game.Missions
{
    /// <summary>
    /// One mission level as the title data describes it, plus the value this run reached.
    /// </summary>
    [Serializable]
    public sealed class MissionsItemData
    {
        public Level Level;
        public int TargetValue;

        [NonSerialized] public MissionType MissionType;
        [NonSerialized] public int FinalValue;
    }
}
