/*
 * Three platform lengths, with explicit values fixing each member's number.
 */
namespace RBR
{
    public enum PlatformType
    {
        Short = 0,
        Middle = 1,
        Long = 2
    }
}
