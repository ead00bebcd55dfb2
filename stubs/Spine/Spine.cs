// Stand-in for the Spine runtime (namespace Spine): AnimationState with its tracks, entries and callbacks,
// Skeleton with blank bones and slots. Skeleton data is blank: every animation lasts 1 s and fires no Event.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public readonly string name;
        public string Name => name;
        public float Duration => 1f;
        internal Animation(string name) { this.name = name; }
    }

    public class TrackEntry
    {
        public readonly Animation animation;
        public Animation Animation => animation;
        internal bool Loop;
        /// <summary>Negative: the entry runs backwards (set TrackTime to AnimationEnd to count down from the end).</summary>
        public float TimeScale = 1f;
        internal float Delay;
        /// <summary>The entry's time, moved by each update's delta times TimeScale.</summary>
        public float TrackTime;
        internal TrackEntry next;
        internal float travelled;
        internal bool started;
        internal int completions;

        internal TrackEntry(Animation animation, bool loop) { this.animation = animation; Loop = loop; }

        public float AnimationEnd => animation.Duration;

        /// <summary>TrackTime within the animation: wrapped when looping, else held between 0 and the end.</summary>
        public float AnimationTime
        {
            get
            {
                var d = AnimationEnd;
                return Loop ? (TrackTime % d + d) % d : Math.Max(0, Math.Min(TrackTime, d));
            }
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, Complete;
        /// <summary>Blank skeleton data has no events, so this never fires (handlers are not kept).</summary>
        public event TrackEntryEventDelegate Event { add { } remove { } }

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>Plays the animation now on the track, dropping what was queued there; fires Start.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = Put(trackIndex, new TrackEntry(new Animation(animationName), loop));
            Begin(entry);
            return entry;
        }

        /// <summary>Queues the animation to start <paramref name="delay"/> s after the track's last entry completes
        /// (after the delay from now when the track is empty).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(new Animation(animationName), loop) { Delay = delay };
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                Put(trackIndex, entry);
                if (delay <= 0) Begin(entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            return last.next = entry;
        }

        TrackEntry Put(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = entry;
        }

        public void ClearTracks() => tracks.Clear();

        void Begin(TrackEntry entry)
        {
            entry.started = true;
            Start?.Invoke(entry);
        }

        /// <summary>Advances every track by <paramref name="delta"/> s (already scaled by the skeleton's time scale).</summary>
        public void Update(float delta)
        {
            for (var i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                if (!entry.started)
                {
                    entry.Delay -= delta;
                    if (entry.Delay > 0) continue;
                    Begin(entry);
                    continue;
                }
                entry.TrackTime += delta * entry.TimeScale;
                entry.travelled += Math.Abs(delta * entry.TimeScale);
                var done = (int)((entry.travelled + 1e-4f) / entry.AnimationEnd); // within 0.1 ms of the end counts
                if (done <= entry.completions || !entry.Loop && entry.completions > 0) continue;
                entry.completions = done;
                Complete?.Invoke(entry);
                if (entry.next != null && tracks.Count > i && tracks[i] == entry)
                {
                    tracks[i] = entry.next;
                    if (entry.next.Delay <= 0) Begin(entry.next);
                }
            }
        }
    }

    public class EventData
    {
        public string Name;
    }

    public class Event
    {
        public EventData Data;
    }

    public class Bone
    {
        public readonly string name;
        public float worldX, worldY;
        public float WorldY => worldY;
        internal Bone(string name) { this.name = name; }
    }

    public class Slot
    {
        public readonly string name;
        public Attachment Attachment;
        internal Slot(string name) { this.name = name; }
    }

    public class Attachment
    {
        public readonly string Name;
        protected Attachment(string name) { Name = name; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        public bool flipX;
        public bool FlipX { get => flipX; set => flipX = value; }
        /// <summary>The skeleton's alpha.</summary>
        public float A = 1f;

        /// <summary>Blank data: a bone of that name at 0,0.</summary>
        public Bone FindBone(string boneName)
        {
            if (!bones.TryGetValue(boneName, out var bone)) bones[boneName] = bone = new Bone(boneName);
            return bone;
        }

        /// <summary>Blank data: a slot of that name.</summary>
        public Slot FindSlot(string slotName)
        {
            if (!slots.TryGetValue(slotName, out var slot)) slots[slotName] = slot = new Slot(slotName);
            return slot;
        }

        public void SetToSetupPose() { }
    }
}
