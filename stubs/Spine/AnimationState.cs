// Stand-in for the Spine runtime's AnimationState (no skeleton data: every animation lasts a nominal second; track callbacks fire from the frame loop).
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        /// <summary>Length given to every animation, since there is no skeleton data to read it from.</summary>
        public const float NominalDuration = 1f;

        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public float Duration { get { return NominalDuration; } }
    }

    public class EventData
    {
        public string Name { get; set; }
    }

    /// <summary>A keyed event of an animation. Without skeleton data no animation has any, so none is ever raised.</summary>
    public class Event
    {
        public EventData Data { get; set; }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal bool started;
        internal float delayLeft;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; internal set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;

        public event AnimationState.TrackEntryDelegate Start;
        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryDelegate End;
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void OnStart() { Start?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;
        public event TrackEntryEventDelegate Event;

        /// <summary>Replaces the track's current entry (its End fires now) and drops anything queued after it.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            ClearTrack(trackIndex);
            TrackEntry entry = NewEntry(trackIndex, animationName, loop, 0f);
            _tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues after the track's last entry. The delay counts from that entry's start; zero or less counts back
        /// from its end. On an empty track the entry waits the delay and then plays.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last;
            if (!_tracks.TryGetValue(trackIndex, out last) || last == null)
            {
                TrackEntry first = NewEntry(trackIndex, animationName, loop, delay);
                first.delayLeft = delay;
                _tracks[trackIndex] = first;
                return first;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            if (delay <= 0f)
            {
                delay += last.Animation.Duration;
            }
            TrackEntry entry = NewEntry(trackIndex, animationName, loop, delay);
            last.next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            _tracks.TryGetValue(trackIndex, out entry);
            return entry;
        }

        /// <summary>Ends the track's current entry (its End fires); entries queued after it are dropped without events.</summary>
        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null)
            {
                return;
            }
            _tracks.Remove(trackIndex);
            FireEnd(current);
        }

        /// <summary>Advances every track; called once a frame by the SkeletonAnimation that owns this state.</summary>
        internal void Update(float delta)
        {
            foreach (int trackIndex in new List<int>(_tracks.Keys))
            {
                TrackEntry entry = GetCurrent(trackIndex);
                if (entry != null)
                {
                    UpdateEntry(entry, delta * TimeScale);
                }
            }
        }

        private void UpdateEntry(TrackEntry entry, float delta)
        {
            if (entry.delayLeft > 0f)
            {
                entry.delayLeft -= delta;
                if (entry.delayLeft > 0f)
                {
                    return;
                }
                delta = -entry.delayLeft;
                entry.delayLeft = 0f;
            }
            if (!entry.started)
            {
                entry.started = true;
                entry.OnStart();
                Start?.Invoke(entry);
                if (GetCurrent(entry.TrackIndex) != entry)
                {
                    return;
                }
            }

            float duration = entry.Animation.Duration;
            float before = entry.TrackTime;
            float after = before + delta * entry.TimeScale;
            entry.TrackTime = after;

            int completions = 0;
            if (entry.Loop)
            {
                completions = (int)(after / duration) - (int)(before / duration);
            }
            else if (before < duration && after >= duration)
            {
                completions = 1;
            }
            for (int i = 0; i < completions; i++)
            {
                entry.OnComplete();
                Complete?.Invoke(entry);
                if (GetCurrent(entry.TrackIndex) != entry)
                {
                    return;
                }
            }

            TrackEntry next = entry.next;
            if (next != null && after >= next.Delay)
            {
                entry.next = null;
                _tracks[entry.TrackIndex] = next;
                FireEnd(entry);
                if (GetCurrent(entry.TrackIndex) == next)
                {
                    UpdateEntry(next, after - next.Delay);
                }
            }
        }

        private void FireEnd(TrackEntry entry)
        {
            entry.OnEnd();
            End?.Invoke(entry);
        }

        private static TrackEntry NewEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            return new TrackEntry
            {
                Animation = new Animation(animationName),
                TrackIndex = trackIndex,
                Loop = loop,
                Delay = delay
            };
        }
    }
}
