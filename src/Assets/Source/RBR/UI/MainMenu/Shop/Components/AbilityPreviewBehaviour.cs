using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.RBR.UI.MainMenu.Shop.Components
{
    /// <summary>
    /// The ability tab's picture, chosen by the catalog tag that names it.
    /// </summary>
    public sealed class AbilityPreviewBehaviour : MonoBehaviour
    {
        public Image Preview;
        public Sprite[] PreviewSprites;

        public void UpdateImagePreview(string tag)
        {
            Preview.sprite = Array.Find(PreviewSprites, x => x.name == tag);
        }
    }
}
