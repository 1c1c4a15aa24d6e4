using RBR.UI;
using RBR.UI.MainMenu.Shop;
using RBR.UI.MainMenu.Shop.ShopListItem;

namespace Source.RBR.UI.MainMenu.Shop.Components
{
    public sealed class ShopListBodyBehaviour : ShopListBehaviour
    {
        public override ShopListType ListType => ShopListType.Body;

        /// <summary>
        /// Marks LOCKED the rows the preview shows as locked: bodies of another asset than Boy
        /// with no variant bought yet.
        /// </summary>
        public void UpdateItemsLables()
        {
            foreach (var item in ListItems)
            {
                var bodyAsset = SkinGraphicManager.Instance.GetBodyAsset(GetCustomData(item.CatalogItems[0]).BodyType);
                var isLocked = bodyAsset != BodyAsset.Boy && !item.CatalogItems.Exists(IsUnlocked);

                item.Status.text = isLocked ? "LOCKED" : "";
            }
        }

        protected override bool IsEquipped(ShopListItemBehaviour item)
        {
            return item.CatalogItems.Exists(x => GetCustomData(x).BodyType == Profile.EquippedBodyType);
        }
    }
}
