namespace RBR.UI.Game.Missions
{
    /// <summary>
    /// The player's progress in one mission kind, saved with the app model.
    /// </summary>
    public sealed class MissionStatusData
    {
        public MissionType MissionType;
        public Level CurrentLevel;
        public bool IsActive;
    }
}
