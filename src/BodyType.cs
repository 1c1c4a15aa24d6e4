namespace RBR
{
    /// <summary>
    /// Outfits. Catalog custom data stores them as numbers and player data as names, so the values stay fixed.
    /// </summary>
    public enum BodyType
    {
        BoyStandard = 0,
        Biker = 1,
        ClassicBlack = 2,
        ClassicBlue = 3,
        ClassicGreen = 4,
        ClassicPink = 5,
        ClassicRed = 6,
        ClassicWhite = 7,
        Clown = 8,
        DjKal = 9,
        Girl = 10,
        LilSnoopy = 11,
        NinjaBlue = 12,
        NinjaGreen = 13,
        NinjaPink = 14,
        NinjaRed = 15,
        NinjaWhite = 16,
        Overalls = 17,
        BlueJacket = 18
    }
}
