/*
 * Inspector data for the game-over character preview: the preview objects, the boy skeleton, and
 * the Spine slot and attachment names the controller uses to build a custom head.
 */
using Spine;
using Spine.Unity;
using UnityEngine;


namespace RBR.UI.Game.GameOver.UnitAnimation
{
	public class GameOverPopUpUnitAnimationView : MonoBehaviour
	{
		[Header("Character Skeleton Assets")]
		public GameObject[] SkeletonPreviews;
		public SkeletonAnimation BoySkeletonAnimation;
		public Material SourceMaterial;
		
		[SpineSkin] public string TemplateAttachmentsSkin = "default";
		
		[Header("New Head")]
		[SpineSlot] public string HeadSlot;
		/// <summary>
		/// HeadKey is picked from HeadSlot's attachments in TemplateAttachmentsSkin, the same skin
		/// the controller searches.
		/// </summary>
		[SpineAttachment(currentSkinOnly: true, slotField: "HeadSlot", skinField: "TemplateAttachmentsSkin")]
		public string HeadKey;
		
		[Header("Clown nose")]
		[SpineSlot] public string NoseSlot;
		[SpineAttachment(currentSkinOnly: true, slotField: "NoseSlot", skinField: "TemplateAttachmentsSkin")]
		public string NoseKey;
		
		
		/// <summary>
		/// The controller replaces CustomSkin each time a head is applied.
		/// </summary>
		public Skin CustomSkin;
		
		public Sprite BlankSprite;
	}
}
