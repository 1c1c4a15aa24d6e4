namespace RBR.UI.MainMenu.Shop
{
    /// <summary>
    /// The shop tabs in list order (indices 0, 1, 2); also the catalog ItemClass of their items.
    /// </summary>
    public enum ShopListType
    {
        Body = 0,
        Head = 1,
        Ability = 2
    }
}
