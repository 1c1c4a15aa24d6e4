using PlayFab.ClientModels;
using SyroLio.Core;
using Source.RBR.UI.MainMenu.Shop.Components;

namespace RBR.UI.MainMenu.Shop
{
    /// <summary>
    /// The shop's selection: open list, row, catalog item and the outfit being previewed. It
    /// watches the app model, so a coin change elsewhere (the coins shop) refreshes the shop view.
    /// </summary>
    public sealed class ShopModel : Observable, Observer
    {
        public ShopModel(AppModel appModel, ShopListBehaviour currentShopList)
        {
            AppModel = appModel;
            CurrentShopList = currentShopList;
            AppModel.AddObserver(this);
        }

        public AppModel AppModel { get; }

        public ShopListBehaviour CurrentShopList { get; set; }
        public int CurrentShopListItemIndex { get; set; }
        public CatalogItem CurrentCatalogItem { get; set; }

        public BodyType SelectedBodyType { get; set; }
        public HeadType SelectedHeadType { get; set; }

        public bool IsUnlockedItem { get; set; }

        public void OnObjectChanged(Observable observable)
        {
            SetChanged();
        }

        public void ReleaseResources()
        {
            AppModel.RemoveObserver(this);
        }
    }
}
