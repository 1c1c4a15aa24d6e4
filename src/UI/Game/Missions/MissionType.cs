/*
 * The four mission kinds; MissionsController maps each one to a run counter, with Dodge as its
 * default branch.
 */
namespace RBR.UI.Game.Missions
{
    public enum MissionType
    {
        Run,
        Fly,
        Jump,
        Dodge
    }
}
