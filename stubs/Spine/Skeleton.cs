// Stand-in for the Spine runtime's skeleton model (Spine.SkeletonData, Skeleton, Skin, Bone, Slot, Attachment); the art is missing, so every name asked for exists and holds plain state.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

        public SkeletonData(string name) { Name = name; }

        public string Name { get; }
        public Skin DefaultSkin => FindSkin("default");

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            if (!animations.TryGetValue(animationName, out Animation a))
            {
                animations[animationName] = a = new Animation(animationName, Animation.DefaultDuration);
            }
            return a;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException(nameof(skinName));
            if (!skins.TryGetValue(skinName, out Skin s)) skins[skinName] = s = new Skin(skinName);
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
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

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
            if (!bones.TryGetValue(boneName, out Bone b)) bones[boneName] = b = new Bone(new BoneData(boneName), this);
            return b;
        }

        public Slot FindSlot(string slotName)
        {
            if (!slots.TryGetValue(slotName, out Slot s)) slots[slotName] = s = new Slot(new SlotData(slotName), FindBone(slotName));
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
            foreach (Bone b in bones.Values) b.SetToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            foreach (Slot s in slots.Values) s.SetToSetupPose();
        }
    }
}
