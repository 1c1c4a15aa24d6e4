using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RBR.UI.MainMenu.Shop.ShopItemColor
{
    /// <summary>
    /// The colour swatches; ShopPopUpController shows as many as the selected row has variants.
    /// </summary>
    public sealed class ShopColorListBehaviour : MonoBehaviour
    {
        public ShopItemColorBehaviour ClonableColorItem;
        public List<ShopItemColorBehaviour> ListItems = new List<ShopItemColorBehaviour>();

        /// <summary>
        /// Clones one swatch per variant of the row with the most variants; their buttons are
        /// named Color1, Color2 and so on. The template itself is hidden.
        /// </summary>
        private void Awake()
        {
            var catalog = PlayFabCatalogItems.Instance;
            var count = catalog.BodyCatalogDictionary.Values
                .Concat(catalog.HeadCatalogDictionary.Values)
                .Select(x => x.Count)
                .DefaultIfEmpty(0)
                .Max();

            for (var i = 0; i < count; i++)
            {
                var colorItem = Instantiate(ClonableColorItem, transform);
                colorItem.ColorButton.gameObject.name = "Color" + (i + 1);
                ListItems.Add(colorItem);
            }

            ClonableColorItem.gameObject.SetActive(false);
        }

        public void HighlightSelectedItem(ShopItemColorBehaviour selectedItem)
        {
            foreach (var item in ListItems)
            {
                item.Highlight.enabled = item == selectedItem;
            }
        }
    }
}
