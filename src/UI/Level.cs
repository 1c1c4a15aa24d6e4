namespace RBR.UI
{
    /// <summary>
    /// Mission, achievement and ability levels. JSON stores them as numbers, so the values stay fixed.
    /// </summary>
    public enum Level
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5
    }
}
