/*
 * The game's sound effects, one value each, numbered from 0 in declaration order.
 */
namespace RBR.UI
{
    public enum SoundEffect
    {
        BreakPlatform,
        CoinPickUp,
        Crying,
        Die,
        EquipPowerUp,
        Jump,
        Laser,
        Plane,
        Rocket,
        Run,
        Stroller,
        Wings
    }
}
