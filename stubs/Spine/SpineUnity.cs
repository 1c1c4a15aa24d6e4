// Stand-in for the Spine runtime's Unity side: SkeletonAnimation, its extensions, the inspector attributes and the skin/attachment tools, over the Spine stand-in's plain data.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized] public Skeleton skeleton;

        [NonSerialized] private Spine.AnimationState _state;

        /// <summary>Made on first use (each component has its own skeleton data; there are no assets).</summary>
        public Skeleton Skeleton => skeleton ??= new Skeleton(new SkeletonData());

        public Spine.AnimationState AnimationState => _state ??= new Spine.AnimationState();

        /// <summary>Each frame, as the real component: the tracks advance by frame time.</summary>
        public void Update() => Update(Time.deltaTime);

        public void Update(float deltaTime) => AnimationState.Update(deltaTime);

        /// <summary>The skeleton exists once the component is awake, so the field can be used directly; so does the
        /// MeshRenderer it draws with (the real component requires one).</summary>
        private void Awake()
        {
            _ = Skeleton;
            if (GetComponent<MeshRenderer>() == null)
                gameObject.AddComponent<MeshRenderer>();
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r;
            skeleton.g = color.g;
            skeleton.b = color.b;
            skeleton.a = color.a;
        }

        /// <summary>Bones do not move here: every bone sits at the skeleton's origin, the transform's position.</summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform) => spineGameObjectTransform.position;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSkin : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAttachment : Attribute
    {
        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false,
            string slotField = "", string dataField = "", string skinField = "")
        {
        }
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        /// <summary>Gives the skeleton its own copy of its skin (so edits stay with it) and returns the copy.</summary>
        public static Skin UnshareSkin(this Skeleton skeleton, bool includeDefaultSkin, bool unshareAttachments, AnimationState state = null)
        {
            Skin newSkin = skeleton.GetClonedSkin("cloned skin", includeDefaultSkin, unshareAttachments);
            skeleton.SetSkin(newSkin);
            return newSkin;
        }

        /// <summary>A new skin holding the default skin's attachments (if asked) and then the current skin's.</summary>
        public static Skin GetClonedSkin(this Skeleton skeleton, string newSkinName, bool includeDefaultSkin = false,
            bool cloneAttachments = false, bool cloneMeshesAsLinked = true)
        {
            var newSkin = new Skin(newSkinName);
            if (includeDefaultSkin)
            {
                CopyTo(skeleton.Data.DefaultSkin, newSkin, cloneAttachments);
            }
            if (skeleton.Skin != null)
            {
                CopyTo(skeleton.Skin, newSkin, cloneAttachments);
            }
            return newSkin;
        }

        public static void SetAttachment(this Skin skin, int slotIndex, string keyName, Attachment attachment) =>
            skin.AddAttachment(slotIndex, keyName, attachment);

        private static void CopyTo(Skin source, Skin destination, bool cloneAttachments)
        {
            foreach (var pair in source.Attachments)
            {
                destination.AddAttachment(pair.Key.slotIndex, pair.Key.name, cloneAttachments ? new Attachment(pair.Value.Name) : pair.Value);
            }
        }
    }

    public static class AttachmentCloneExtensions
    {
        /// <summary>A copy of the attachment showing the sprite instead; it is named after the sprite so the change can be read back.</summary>
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial, bool premultiplyAlpha = true,
            bool cloneMeshAsLinked = true, bool useOriginalRotation = false) => new Attachment(sprite?.name);
    }
}
