/*
 * Poses the player's equipped character on the game-over pop-up. There is one skeleton preview per
 * body asset, and the body asset's int value indexes SkeletonPreviews, so the enum order must
 * match the array order. For the boy skeleton it applies the body skin and hides the nose unless
 * the body is a clown. For a chosen head, it builds a custom skin from cloned template
 * attachments. It then plays a looping jump for a winner, and a crying animation or a frozen pose
 * for a loser.
 */
using SyroLio.Core;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;


using Spine.Unity.Modules.AttachmentTools;
using Shader = UnityEngine.Shader;

namespace RBR.UI.Game.GameOver.UnitAnimation
{
    public sealed class GameOverPopUpUnitAnimationController : MonoBehaviour
    {
        public GameOverPopUpUnitAnimationView View;
        
        public void SetOutfitAndAnimate(BodyType bodyType, HeadType headType, bool isWinner)
        {
            var bodyAsset = MonoSingleton<SkinGraphicManager>.Instance.GetBodyAsset(bodyType);

            for (int i = 0; i < View.SkeletonPreviews.Length; i++)
            {
                // Only the preview at the body asset's index stays active.
                View.SkeletonPreviews[i].SetActive(i == (int) bodyAsset);
            }

            if (bodyAsset == BodyAsset.Boy)
            {
                View.BoySkeletonAnimation.skeleton.SetSkin(MonoSingleton<SkinGraphicManager>.Instance.GetBodyName(bodyType));
                // Slots are reset to the setup pose so attachments from a previous skin don't
                // linger.
                View.BoySkeletonAnimation.Skeleton.SetSlotsToSetupPose();

                if (bodyType != BodyType.Clown)
                {
                    // A null attachment clears the nose slot; only the Clown body keeps its nose
                    // here.
                    View.BoySkeletonAnimation.skeleton.SetAttachment(View.NoseSlot, null);
                }

                if(headType != HeadType.None)
                {
                    Skeleton skeleton = View.BoySkeletonAnimation.Skeleton;
                    // The skin is unshared from the body skin set above on every call, so a copy
                    // kept from an earlier body is not shown again.
                    View.CustomSkin = skeleton.UnshareSkin(true, false, View.BoySkeletonAnimation.AnimationState);
			
                    Skin templateAttachments = skeleton.Data.FindSkin(View.TemplateAttachmentsSkin);
                    int headSlotIndex = skeleton.FindSlotIndex(View.HeadSlot);
                    var sourceAttachment = templateAttachments.GetAttachment(headSlotIndex, View.HeadKey);
                    var newHeadSprite = MonoSingleton<SkinGraphicManager>.Instance.GetNewHeadSprite(headType);
                    // The template head attachment is cloned and remapped onto the new head sprite
                    // with the shared source material; the template itself is left as it was.
                    var newHeadAttachment = sourceAttachment.GetRemappedClone(newHeadSprite, View.SourceMaterial, true, true);
                    View.CustomSkin.SetAttachment(headSlotIndex, View.HeadKey, newHeadAttachment);

                    // With a custom head, the nose is swapped for a clone on the blank sprite,
                    // which hides it for every body, Clown included.
                    if (headType != HeadType.None)
                    {
                        var noseSlotIndex = skeleton.FindSlotIndex(View.NoseSlot);
                        var sourceNoseAttachment = templateAttachments.GetAttachment(noseSlotIndex, View.NoseKey);
                        var noseAttachment = sourceNoseAttachment.GetRemappedClone(View.BlankSprite, View.SourceMaterial, true, true);
                        View.CustomSkin.SetAttachment(noseSlotIndex, View.NoseKey, noseAttachment);
                    }

                    skeleton.SetSkin(View.CustomSkin);
                    skeleton.SetSlotsToSetupPose();
				
                    // Update(0) applies the new skin at once without advancing the animation.
                    View.BoySkeletonAnimation.Update(0f);
                    Resources.UnloadUnusedAssets();
                }
            }

            if (isWinner)
            {
                // A winner loops jump1 at half speed.
                View.SkeletonPreviews[(int) bodyAsset].GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 0.5f;
                View.SkeletonPreviews[(int) bodyAsset].GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "jump1", true);
            }
            else 
            {
                if (headType != HeadType.None || bodyAsset == BodyAsset.DjKal || bodyAsset == BodyAsset.Snoopy)
                {
                    // A time scale of 0 freezes the preview for custom heads and for the DjKal and
                    // Snoopy bodies. Any other loser loops crying at normal speed.
                    View.SkeletonPreviews[(int) bodyAsset].GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 0;

                }
                else
                {
                    View.SkeletonPreviews[(int) bodyAsset].GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1;
                    View.SkeletonPreviews[(int) bodyAsset].GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "crying", true);
                }
            }
        }
    }
}
