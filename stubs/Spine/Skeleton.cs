// Stand-in for the Spine runtime's skeleton model (Spine.SkeletonData, Skeleton, Skin, Slot, Attachment); the art is missing, so every name asked for exists and holds plain state.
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

        public SkeletonData(List<EventKey> events = null)
        {
            eventKeys = events ?? new List<EventKey>();
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            Animation a = animations.Find(x => x.Name == animationName);
            // An unknown name adds a new animation here; Spine's FindAnimation returns null
            // instead.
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
            // An unknown skin is also created here, where Spine returns null.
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

    public class SlotData
    {
        public SlotData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Slot
    {
        internal Slot(SlotData data)
        {
            Data = data;
        }

        public SlotData Data { get; }
        public Attachment Attachment { get; set; }

        public void SetToSetupPose()
        {
            Attachment = null;
        }
    }

    public class Skeleton
    {
        readonly List<Slot> slots = new List<Slot>();

        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; }
        public Skin Skin { get; set; }
        public float A { get; set; } = 1f;

        public void SetSkin(string skinName) => SetSkin(Data.FindSkin(skinName));

        public void SetSkin(Skin newSkin) { Skin = newSkin; }

        public Slot FindSlot(string slotName)
        {
            Slot s = slots.Find(x => x.Data.Name == slotName);
            // An unknown slot is likewise created here; Spine's FindSlot returns null.
            if (s == null) slots.Add(s = new Slot(new SlotData(slotName)));
            return s;
        }

        /// <summary>
        /// Any non-null name gives a new attachment here; Spine looks the name up in the current
        /// skin and then the default skin, and gives null when it is not found.
        /// </summary>
        public Attachment GetAttachment(string slotName, string attachmentName) =>
            attachmentName == null ? null : new Attachment(attachmentName);

        public void SetAttachment(string slotName, string attachmentName)
        {
            FindSlot(slotName).Attachment = GetAttachment(slotName, attachmentName);
        }

        public void SetToSetupPose()
        {
            SetSlotsToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            foreach (Slot s in slots) s.SetToSetupPose();
        }
    }
}
