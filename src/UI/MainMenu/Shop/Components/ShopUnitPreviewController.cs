/*
 * Drives the shop's character preview: it shows the one skeleton object that matches the selected
 * body. For the Boy skeleton it also builds the look from a Spine costume skin plus an optional
 * replacement head. ShopPopUpView calls ApplyCombinedOutfit with the selected body and head on
 * each model change and calls FadeOut to tint previews. Both read their slots, keys, sprites and
 * skeletons from the attached ShopUnitPreviewView, which also keeps the cloned skin between calls.
 */
using Spine.Unity;
using UnityEngine;
using Spine;
using Spine.Unity.Modules;
using Spine.Unity.Modules.AttachmentTools;

namespace RBR.UI.MainMenu.Shop.Components
{
    public sealed class ShopUnitPreviewController : MonoBehaviour
    {
        public ShopUnitPreviewView View;

        public void ApplyCombinedOutfit(BodyType bodyType, HeadType headType)
        {
            var bodyAsset = SkinGraphicManager.Instance.GetBodyAsset(bodyType);
            
            for (var i = 0; i < View.SkeletonPreviews.Length; i++)
            {
                // Only the preview at position (int)bodyAsset stays active, so SkeletonPreviews
                // must be ordered by BodyAsset value.
                View.SkeletonPreviews[i].SetActive(i == (int)bodyAsset);
            }

            // Only the Boy skeleton takes costume skins and head swaps; other body assets are
            // shown as authored.
            if (bodyAsset != BodyAsset.Boy)
            {
                return;
            }
            
            // The costume name from SkinGraphicManager must match a skin in the Boy skeleton data.
            View.BoySkeletonAnimation.skeleton.SetSkin(SkinGraphicManager.Instance.GetBodyName(bodyType));
            Skeleton skeleton = View.BoySkeletonAnimation.Skeleton;
            // Resets attachments to the new skin's setup pose so pieces of the previous costume
            // don't stay visible.
            View.BoySkeletonAnimation.Skeleton.SetSlotsToSetupPose();

            // Every costume except Clown has its nose slot emptied.
            if (bodyType != BodyType.Clown)
            {
                View.BoySkeletonAnimation.skeleton.SetAttachment(View.NoseSlot, null);
            }
            if (headType != HeadType.Standard)
            {
                // The clone is taken from the skeleton's current skin, the bodyType skin set
                // above; the equipped body's name only names the clone.
                View.CustomSkin = SkinUtilities.GetClonedSkin(
                    skeleton,
                    SkinGraphicManager.Instance.GetBodyName(AppController.Instance.Model.Profile.EquippedBodyType), true, false, true);
                // Head and nose attachments come from the template skin, not the current one, and
                // serve as shapes to remap onto new sprites.
                Skin skin = skeleton.Data.FindSkin(View.TemplateAttachmentsSkin);
                var hedSlotIndex = skeleton.FindSlotIndex(View.HeadSlot);
                Attachment headAttachment = skin.GetAttachment(hedSlotIndex, View.HeadKey);
                Sprite newHeadSprite = SkinGraphicManager.Instance.GetNewHeadSprite(headType);
                // The clone keeps the template attachment's shape but draws newHeadSprite with
                // SourceMaterial, and it is written only into CustomSkin.
                Attachment newheadAttachment = AttachmentCloneExtensions.GetRemappedClone(headAttachment,
                    newHeadSprite, View.SourceMaterial);
                SkinUtilities.SetAttachment(View.CustomSkin, hedSlotIndex, View.HeadKey, newheadAttachment);

                if (headType != HeadType.Standard)
                {
                    var noseSlotIndex = skeleton.FindSlotIndex(View.NoseSlot);
                    Attachment noseAttachment = skin.GetAttachment(noseSlotIndex, View.NoseKey);

                    // With a custom head the nose is replaced by a clone of the transparent
                    // BlankSprite, which hides it even on the Clown costume.
                    Attachment newNoseAttachment = AttachmentCloneExtensions.GetRemappedClone(noseAttachment,
                        View.BlankSprite,
                        View.SourceMaterial);

                    SkinUtilities.SetAttachment(View.CustomSkin, noseSlotIndex, View.NoseKey,
                        newNoseAttachment);
                }

                // Switching to the custom skin and resetting the pose makes the new attachments
                // current, and Update(0) applies them this frame without advancing the animation.
                skeleton.SetSkin(View.CustomSkin);
                skeleton.SetSlotsToSetupPose();
                View.BoySkeletonAnimation.Update(0);

                // Releases assets that are no longer referenced, which can include head sprites
                // loaded on earlier calls.
                Resources.UnloadUnusedAssets();
            }
        }

        public void FadeOut(bool isFaded)
        {
            // Starts at 1, so the preview at index 0 is never tinted; passing false restores
            // white.
            for (var i = 1; i < View.SkeletonPreviews.Length; i++)
            {
                var color = isFaded ? View.FadeColor : Color.white;

                View.SkeletonPreviews[i].GetComponent<SkeletonAnimation>().Skeleton.SetColor(color);
            }
        }
    }
}
