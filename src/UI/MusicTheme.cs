/*
 * Background music themes named for the menu and the game.
 */
namespace RBR.UI
{
    public enum MusicTheme
    {
        Menu,
        Game
    }
}
