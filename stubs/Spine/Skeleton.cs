// Stand-in for the Spine runtime's skeleton model (Spine.SkeletonData, Skeleton, Skin, Bone, Slot, Attachment); the art is missing, so every name asked for exists and holds plain state.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        // Lists, not dictionaries, so that Instantiate's copy of a skeleton keeps them.
        readonly List<Animation> animations = new List<Animation>();
        readonly List<Skin> skins = new List<Skin>();

        [Serializable]
        public class EventKey
        {
            public string animation;
            public string name;
            public float time;
        }

        readonly List<EventKey> eventKeys;

        public SkeletonData(string name, List<EventKey> events = null)
        {
            Name = name;
            eventKeys = events ?? new List<EventKey>();
        }

        public string Name { get; }
        public Skin DefaultSkin => FindSkin("default");

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            Animation a = animations.Find(x => x.Name == animationName);
            if (a == null)
            {
                animations.Add(a = new Animation(animationName, Animation.DefaultDuration));
                foreach (EventKey key in eventKeys)
                    if (key.animation == animationName) a.Events.Add(new Event(key.time, new EventData(key.name)));
            }
            return a;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException(nameof(skinName));
            Skin s = skins.Find(x => x.Name == skinName);
            if (s == null) skins.Add(s = new Skin(skinName));
            return s;
        }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public class Attachment
    {
        public Attachment(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public class BoneData
    {
        public BoneData(string name) { Name = name; }
        public string Name { get; }
    }

    public class SlotData
    {
        public SlotData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Bone
    {
        internal Bone(BoneData data, Skeleton skeleton)
        {
            Data = data;
            Skeleton = skeleton;
        }

        public BoneData Data { get; }
        public Skeleton Skeleton { get; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float WorldX => Skeleton.X + X * Skeleton.ScaleX;
        public float WorldY => Skeleton.Y + Y * Skeleton.ScaleY;

        public void SetToSetupPose()
        {
            X = Y = Rotation = 0f;
            ScaleX = ScaleY = 1f;
        }
    }

    public class Slot
    {
        internal Slot(SlotData data, Bone bone)
        {
            Data = data;
            Bone = bone;
        }

        public SlotData Data { get; }
        public Bone Bone { get; }
        public Attachment Attachment { get; set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        public void SetToSetupPose()
        {
            R = G = B = A = 1f;
            Attachment = null;
        }
    }

    public class Skeleton
    {
        readonly List<Bone> bones = new List<Bone>();
        readonly List<Slot> slots = new List<Slot>();

        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; }
        public Skin Skin { get; set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public float X { get; set; }
        public float Y { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public bool FlipX { get => ScaleX < 0f; set => ScaleX = Math.Abs(ScaleX) * (value ? -1f : 1f); }
        public bool FlipY { get => ScaleY < 0f; set => ScaleY = Math.Abs(ScaleY) * (value ? -1f : 1f); }

        public void SetSkin(string skinName) => SetSkin(Data.FindSkin(skinName));

        public void SetSkin(Skin newSkin) { Skin = newSkin; }

        public Bone FindBone(string boneName)
        {
            Bone b = bones.Find(x => x.Data.Name == boneName);
            if (b == null) bones.Add(b = new Bone(new BoneData(boneName), this));
            return b;
        }

        public Slot FindSlot(string slotName)
        {
            Slot s = slots.Find(x => x.Data.Name == slotName);
            if (s == null) slots.Add(s = new Slot(new SlotData(slotName), FindBone(slotName)));
            return s;
        }

        public Attachment GetAttachment(string slotName, string attachmentName) =>
            attachmentName == null ? null : new Attachment(attachmentName);

        public void SetAttachment(string slotName, string attachmentName)
        {
            FindSlot(slotName).Attachment = GetAttachment(slotName, attachmentName);
        }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }

        public void SetBonesToSetupPose()
        {
            foreach (Bone b in bones) b.SetToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            foreach (Slot s in slots) s.SetToSetupPose();
        }
    }
}
