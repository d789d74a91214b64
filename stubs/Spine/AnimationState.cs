// Stand-in for the Spine runtime (spine-csharp, namespace Spine): skeleton data, animations and the
// animation state that plays them on tracks and raises Complete and End.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];

        public void Add(T item)
        {
            // Items always has exactly as many slots as items here; in spine-csharp the array can
            // be longer than Count, with unused slots at its end.
            Array.Resize(ref Items, Items.Length + 1);
            Items[Items.Length - 1] = item;
        }
    }

    public class Animation
    {
        internal string name;
        internal float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name => name;

        public float Duration => duration;
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();

        public Animation FindAnimation(string animationName)
        {
            return Array.Find(Animations.Items, a => a.name == animationName);
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; }
    }

    /// <summary>Named by the texture loader interface; no atlas is loaded here.</summary>
    public class AtlasPage
    {
    }

    public class TrackEntry
    {
        internal Animation animation;
        internal float delay, trackTime;
        internal bool loop;
        internal TrackEntry next;

        public Animation Animation => animation;

        /// <summary>The time within the animation: wrapped when looping, held at the end otherwise.</summary>
        public float AnimationTime
        {
            get
            {
                float d = animation.duration;
                if (loop)
                {
                    return d > 0f ? trackTime % d : 0f;
                }
                return Math.Min(trackTime, d);
            }
        }

        public event AnimationState.TrackEntryDelegate End, Complete;

        internal void OnEnd() => End?.Invoke(this);

        internal void OnComplete() => Complete?.Invoke(this);
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly Func<SkeletonData> data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(Func<SkeletonData> data)
        {
            this.data = data;
        }

        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate End, Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var current = GetCurrent(trackIndex);
            if (current != null)
            {
                current.next = null;
                EndEntry(current);
            }
            var entry = NewEntry(animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>Queues after the last entry of the track; delay counts from that entry's start.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(animationName, loop);
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            entry.delay = delay <= 0f ? Math.Max(last.animation.duration + delay, 0f) : delay;
            last.next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Moves every track on by delta seconds, switching to queued entries and raising events.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                float before = entry.trackTime;
                entry.trackTime += delta;
                float d = entry.animation.duration;
                int completions = d <= 0f ? (entry.loop || before <= 0f && entry.trackTime > before ? 1 : 0)
                    : entry.loop ? (int)(entry.trackTime / d) - (int)(before / d)
                    : before < d && entry.trackTime >= d ? 1 : 0;
                for (int c = 0; c < completions && tracks[i] == entry; c++)
                {
                    entry.OnComplete();
                    Complete?.Invoke(entry);
                }
                var next = entry.next;
                if (tracks[i] == entry && next != null && entry.trackTime >= next.delay)
                {
                    float over = entry.trackTime - next.delay;
                    entry.next = null;
                    EndEntry(entry);
                    SetCurrent(i, next);
                    next.trackTime = over;
                }
            }
        }

        TrackEntry NewEntry(string animationName, bool loop)
        {
            var animation = data()?.FindAnimation(animationName);
            // Spine's SetAnimation and AddAnimation throw an ArgumentException for a name the
            // skeleton data lacks; this stub logs a warning and goes on.
            if (animation == null)
            {
                // No skeleton file here holds this animation: it is played as an empty one.
                Debug.LogWarning("Spine: animation not found: " + animationName);
                animation = new Animation(animationName, 0f);
            }
            return new TrackEntry { animation = animation, loop = loop };
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
        }

        void EndEntry(TrackEntry entry)
        {
            entry.OnEnd();
            End?.Invoke(entry);
        }
    }
}
