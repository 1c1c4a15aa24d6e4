namespace RBR
{
    /// <summary>
    /// The power-up sequence values 0..4 and the catalog custom data use these numbers.
    /// </summary>
    public enum PowerUpType
    {
        Wings = 0,
        Stroller = 1,
        Magnet = 2,
        ForwardBoost = 3,
        Crusher = 4
    }
}
