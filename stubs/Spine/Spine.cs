// Stand-in for the Spine runtime (a renderer): skeletons, skins, slots, attachments and animation tracks kept as plain data, so skin and animation changes can be read back.
// There is no rig: slots, bones and skins are made the first time they are named, and animations have no length.
using System.Collections.Generic;

namespace Spine
{
    public class Attachment
    {
        public Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Dictionary<(int slotIndex, string name), Attachment> Attachments { get; } = new Dictionary<(int slotIndex, string name), Attachment>();

        public void AddAttachment(int slotIndex, string name, Attachment attachment) => Attachments[(slotIndex, name)] = attachment;

        /// <summary>Null when this skin has no attachment under that slot and key.</summary>
        public Attachment GetAttachment(int slotIndex, string name) => Attachments.GetValueOrDefault((slotIndex, name));

        public override string ToString() => Name;
    }

    public class SkeletonData
    {
        private readonly List<Skin> _skins = new List<Skin>();

        public Skin DefaultSkin => FindSkin("default");

        /// <summary>The skin of that name, made empty the first time it is asked for.</summary>
        public Skin FindSkin(string skinName)
        {
            Skin skin = _skins.Find(s => s.Name == skinName);
            if (skin == null)
            {
                skin = new Skin(skinName);
                _skins.Add(skin);
            }
            return skin;
        }
    }

    public class Bone
    {
        internal Bone(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Slot
    {
        internal Slot(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Attachment Attachment { get; set; }
    }

    public class Skeleton
    {
        private readonly List<Slot> _slots = new List<Slot>();
        private readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();

        public float r = 1f, g = 1f, b = 1f, a = 1f;

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; }

        public Skin Skin { get; private set; }

        public void SetSkin(string skinName) => SetSkin(Data.FindSkin(skinName));

        public void SetSkin(Skin newSkin) => Skin = newSkin;

        /// <summary>The setup pose shows no attachments here (there is no rig to say which).</summary>
        public void SetSlotsToSetupPose() => _slots.ForEach(slot => slot.Attachment = null);

        /// <summary>Stable per slot name: a name not seen before gets the next index.</summary>
        public int FindSlotIndex(string slotName)
        {
            int index = _slots.FindIndex(slot => slot.Name == slotName);
            if (index < 0)
            {
                _slots.Add(new Slot(slotName));
                index = _slots.Count - 1;
            }
            return index;
        }

        public Bone FindBone(string boneName)
        {
            if (!_bones.TryGetValue(boneName, out Bone bone))
            {
                bone = new Bone(boneName);
                _bones[boneName] = bone;
            }
            return bone;
        }

        /// <summary>From the current skin, else the default skin.</summary>
        public Attachment GetAttachment(int slotIndex, string attachmentName) =>
            Skin?.GetAttachment(slotIndex, attachmentName) ?? Data.DefaultSkin.GetAttachment(slotIndex, attachmentName);

        /// <summary>Shows that attachment in the slot (null clears it); a name no skin holds gets a bare attachment.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            int slotIndex = FindSlotIndex(slotName);
            _slots[slotIndex].Attachment = attachmentName == null
                ? null
                : GetAttachment(slotIndex, attachmentName) ?? new Attachment(attachmentName);
        }
    }

    public class Animation
    {
        internal Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    public class TrackEntry
    {
        internal TrackEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackIndex = trackIndex;
            Animation = new Animation(animationName);
            Loop = loop;
            Delay = delay;
        }

        public int TrackIndex { get; }

        public Animation Animation { get; }

        public bool Loop { get; set; }

        /// <summary>Seconds after the previous entry started before this one replaces it.</summary>
        public float Delay { get; set; }

        public float TrackTime { get; set; }

        /// <summary>The entry queued after this one, if any.</summary>
        public TrackEntry Next { get; internal set; }

        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public float TimeScale { get; set; } = 1f;

        /// <summary>The entry playing on that track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex) => _tracks.GetValueOrDefault(trackIndex);

        /// <summary>Plays the animation now, dropping anything queued on the track.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, animationName, loop, 0f);
            _tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last one on the track (plays now if the track is empty). Animations have no
        /// length here, so a delay of 0 or less starts it on the next update.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            last.Next = new TrackEntry(trackIndex, animationName, loop, System.Math.Max(delay, 0f));
            return last.Next;
        }

        /// <summary>Advances each track by the scaled time; a queued entry takes over once its delay has passed.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            foreach (TrackEntry entry in new List<TrackEntry>(_tracks.Values))
            {
                TrackEntry current = entry;
                current.TrackTime += delta;
                while (current.Next != null && current.TrackTime >= current.Next.Delay && delta > 0f)
                {
                    current.Next.TrackTime = current.TrackTime - current.Next.Delay;
                    current = current.Next;
                }
                _tracks[current.TrackIndex] = current;
            }
        }
    }
}
