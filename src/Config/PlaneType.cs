/*
 * Two plane variants with fixed numeric values: left and right.
 */
namespace RBR.Config
{
    public enum PlaneType
    {
        LeftPlane = 0,
        RightPlane = 1
    }
}
