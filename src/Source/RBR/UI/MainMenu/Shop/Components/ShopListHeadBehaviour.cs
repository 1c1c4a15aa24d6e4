using RBR.UI;
using RBR.UI.MainMenu.Shop;
using RBR.UI.MainMenu.Shop.ShopListItem;

namespace Source.RBR.UI.MainMenu.Shop.Components
{
    public sealed class ShopListHeadBehaviour : ShopListBehaviour
    {
        public override ShopListType ListType => ShopListType.Head;

        /// <summary>
        /// Only the Boy asset takes custom heads, so the rows are clickable only while the
        /// equipped body is a Boy one.
        /// </summary>
        public void SetItemsInteractible()
        {
            var takesHeads = SkinGraphicManager.Instance.GetBodyAsset(Profile.EquippedBodyType) == BodyAsset.Boy;

            foreach (var item in ListItems)
            {
                item.ItemButton.interactable = takesHeads;
            }
        }

        protected override bool IsEquipped(ShopListItemBehaviour item)
        {
            return item.CatalogItems.Exists(x => GetCustomData(x).HeadType == Profile.EquippedHeadType);
        }
    }
}
