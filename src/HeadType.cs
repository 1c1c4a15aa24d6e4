namespace RBR
{
    /// <summary>
    /// Heads. Catalog custom data stores them as numbers and player data as names, so the values stay fixed.
    /// </summary>
    public enum HeadType
    {
        Afro = 0,
        Elephant = 1,
        Frog = 2,
        Mohawk = 3,
        NinjaHeadBeige = 4,
        NinjaHeadBlack = 5,
        NinjaHeadBlue = 6,
        NinjaHeadBlueGreen = 7,
        NinjaHeadGreen = 8,
        NinjaHeadPink = 9,
        NinjaHeadRed = 10,
        NinjaHeadWhite = 11,
        Panda = 12,
        Standard = 13,
        TeddyBear = 14,
        TopHat = 15,
        Monkey = 16,
        None = 17,
        BlueHair = 18
    }
}
