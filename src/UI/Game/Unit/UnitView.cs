/*
 * Inspector references for a unit. The states use the physics body and capsule collider. Spine
 * animation, slot, attachment and skin names serve the run state's wing clearing, FadeOut, and
 * ApplySkin's head, eye and nose replacement.
 */
using UnityEngine;

using SyroLio.Core;
using Spine.Unity;
using Spine;
using Spine.Unity.Modules.AttachmentTools;
using SyroLio.Utils;


namespace RBR.UI.Game.Unit
{
    public sealed class UnitView : MonoBehaviour
    {
        public Rigidbody2D Rbody;
        public CapsuleCollider2D UnitCollider;

        public GameObject CoinMagnet;
        public GameObject StrollerPieces;

        [Header("Animation settings")]
        public SkeletonAnimation UnitAnimation;
        public SkeletonAnimation StrollerAnimation;
        /// <summary>
        /// This is not set in the Inspector. UnitController.Start finds the bone named "bone" and
        /// assigns it.
        /// </summary>
        public Bone RootBone;
        public Color FadeColor;
        /// <summary>
        /// The run state clears both wing slots, so wings show only while another state sets them.
        /// </summary>
        [SpineSlot()] public string WingsSlotLeft;
        [SpineAttachment(currentSkinOnly: true, slotField: "WingsSlotLeft")] public string WingsKeyLeft1 = "key";
        [SpineAttachment(currentSkinOnly: true, slotField: "WingsSlotLeft")] public string WingsKeyLeft2 = "key";
        [SpineAttachment(currentSkinOnly: true, slotField: "WingsSlotLeft")] public string WingsKeyLeft3 = "key";
        [SpineSlot()] public string WingsSlotRight;
        [SpineAttachment(currentSkinOnly: true, slotField: "WingsSlotRight")] public string WingsKeyRight1 = "key";
        [SpineAttachment(currentSkinOnly: true, slotField: "WingsSlotRight")] public string WingsKeyRight2 = "key";
        [SpineAttachment(currentSkinOnly: true, slotField: "WingsSlotRight")] public string WingsKeyRight3 = "key";
        /// <summary>
        /// Passed to GetRemappedClone for every cloned head, eye and nose attachment.
        /// </summary>
        public Material SourceMaterial;
        

        [Header("New Head")]
        [SpineSlot()] public string HeadSlot;
        /// <summary>
        /// This is looked up in TemplateAttachmentsSkin, not in the current skin, when the head
        /// attachment is cloned.
        /// </summary>
        [SpineAttachment(currentSkinOnly: true, slotField: "HeadSlot", skinField: "TemplateAttachmentsSkin")] public string HeadKey;

        [Header("Eyes")]
        public Sprite BlankSprite;
        [SpineSlot()] public string EyeSlot1;
        [SpineSlot()] public string EyeSlot2;
        [SpineAttachment(currentSkinOnly: true, slotField: "EyeSlot1")] public string EyeKey1 = "key";
        [SpineAttachment(currentSkinOnly: true, slotField: "EyeSlot2")] public string EyeKey2 = "key";
        
        [Header("Clown nose")]
        [SpineSlot()] public string NoseSlot;
        [SpineAttachment(currentSkinOnly: true, slotField: "NoseSlot")] public string NoseKey;

        [Header("Customization settings")]
        [SpineSkin()] public string TemplateAttachmentsSkin = "default";
        // Skin we will edit at runtime using TemplateAttachmentsSkin.
        public Spine.Skin CustomSkin;
    }
}
