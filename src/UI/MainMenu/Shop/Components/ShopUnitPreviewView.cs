/*
 * Inspector-set data for the shop preview: the skeleton objects, the Boy animation and material,
 * and the Spine skin, slot and attachment names that ShopUnitPreviewController uses to swap heads
 * and hide the nose.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using Spine.Unity.Modules;

namespace RBR.UI.MainMenu.Shop.Components
{
    public sealed class ShopUnitPreviewView : MonoBehaviour
    {
        public Color FadeColor;
        
        [Header("Character Skeleton Assets")]// For different assets
        public GameObject[] SkeletonPreviews;
        public SkeletonAnimation BoySkeletonAnimation;
        public Material SourceMaterial;

        [Header("New Head")]
        [SpineSkin]
        public string TemplateAttachmentsSkin = "default";
        [SpineSlot]
        public string HeadSlot;
        [SpineAttachment(true, false, false, "HeadSlot", "", "TemplateAttachmentsSkin")]
        public string HeadKey;
        
        [Header("Eyes")]
        public Sprite BlankSprite;// transparent
        [SpineSlot]
        public string EyeSlot1;
        [SpineAttachment(true, false, false, "EyeSlot1")]
        public string EyeKey1 = "key";
        [SpineSlot]
        public string EyeSlot2;
        [SpineAttachment(true, false, false, "EyeSlot2")]
        public string EyeKey2 = "key";
        
        [Header("Clown nose")]
        [SpineSlot]
        public string NoseSlot;
        [SpineAttachment(true, false, false, "NoseSlot", "", "TemplateAttachmentsSkin")]
        public string NoseKey;
        
        /// <summary>
        /// Replaced by a fresh clone each time a non-standard head is applied.
        /// </summary>
        public Skin CustomSkin;
    }
}
