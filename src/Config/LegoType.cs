namespace RBR.Config
{
    /// <summary>
    /// Colour variants of the lego obstacle.
    /// </summary>
    public enum LegoType
    {
        Red = 0,
        Blue = 1,
        Yellow = 2
    }
}
