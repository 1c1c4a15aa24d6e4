/*
 * Kinds of item a level template holds, numbered from zero.
 */
namespace RBR.Config
{
    public enum TemplateItemType
    {
        Coins = 0,
        Obstacle = 1,
        Platform = 2
    }
}
