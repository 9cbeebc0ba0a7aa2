// Stand-in for DOTween's Tween, Tweener and Sequence: timelines played from the frame loop, with delay, loops, ease and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool active = true;
        internal bool nested;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        private bool _started;
        private float _elapsed;

        public object target { get; set; }
        public float Delay { get; internal set; }
        public int Loops { get; internal set; } = 1;

        /// <summary>Length of one loop.</summary>
        public abstract float Duration { get; }

        /// <summary>Length of all loops, without the delay; infinite for endless loops.</summary>
        public float FullDuration
        {
            get { return Loops < 0 ? float.PositiveInfinity : Duration * Loops; }
        }

        /// <summary>Stops the tween for good; with complete it first jumps to its end, firing what lies on the way.</summary>
        public void Kill(bool complete = false)
        {
            if (!active || nested)
            {
                return;
            }
            if (complete && Loops >= 0)
            {
                float before = _started ? _elapsed - Delay : -1f;
                _elapsed = Delay + FullDuration;
                Goto(before, FullDuration);
            }
            active = false;
            DOTween.Remove(this);
        }

        /// <summary>Advances a tween that plays on its own (not inside a sequence).</summary>
        internal void Step(float deltaTime)
        {
            float before = _started ? _elapsed - Delay : -1f;
            _elapsed += deltaTime;
            Goto(before, _elapsed - Delay);
            if (active && Loops >= 0 && _elapsed - Delay >= FullDuration)
            {
                active = false;
                DOTween.Remove(this);
            }
        }

        /// <summary>
        /// Moves the timeline from one local time to another (delay excluded; a negative time is before the start),
        /// rendering every loop passed on the way, then calls OnUpdate, and OnComplete when the end is reached. A
        /// tween killed by one of its own callbacks goes no further.
        /// </summary>
        internal void Goto(float before, float now)
        {
            if (now < 0f)
            {
                return;
            }
            float full = FullDuration;
            if (before >= full)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                Startup();
            }
            if (now > full)
            {
                now = full;
            }
            float duration = Duration;
            if (duration <= 0f)
            {
                RenderLoop(-1f, 0f);
            }
            else
            {
                int firstLoop = before < 0f ? 0 : (int)(before / duration);
                int lastLoop = now >= full ? Loops - 1 : (int)(now / duration);
                for (int loop = firstLoop; loop <= lastLoop; loop++)
                {
                    float from = loop == firstLoop && before >= 0f ? before - loop * duration : -1f;
                    float to = loop == lastLoop && now < full ? now - loop * duration : duration;
                    RenderLoop(from, to);
                }
            }
            if (!active)
            {
                return;
            }
            onUpdate?.Invoke();
            if (active && now >= full)
            {
                onComplete?.Invoke();
            }
        }

        /// <summary>Called once, when the timeline first reaches its start.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Renders one loop at time to, having been at time from (-1 when the loop has just begun).</summary>
        internal abstract void RenderLoop(float from, float to);
    }

    public abstract class Tweener : Tween
    {
    }

    internal class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly T _endValue;
        private readonly float _duration;
        private readonly Func<T, T, float, T> _lerp;
        private T _startValue;

        public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration;
            _lerp = lerp;
        }

        public override float Duration
        {
            get { return _duration; }
        }

        /// <summary>The start value is read when the tween first starts, so a tween queued in a sequence starts where the one before left off.</summary>
        internal override void Startup()
        {
            _startValue = _getter();
        }

        internal override void RenderLoop(float from, float to)
        {
            float t = _duration > 0f ? to / _duration : 1f;
            _setter(_lerp(_startValue, _endValue, Eases.Evaluate(ease, t)));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Item> _items = new List<Item>();
        private float _duration;
        private float _lastTweenTime;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public override float Duration
        {
            get { return _duration; }
        }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public Sequence Append(Tween tween)
        {
            return Insert(_duration, tween);
        }

        /// <summary>Adds the tween at the same time as the tween added last.</summary>
        public Sequence Join(Tween tween)
        {
            return Insert(_lastTweenTime, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            tween.nested = true;
            if (tween.Loops < 0)
            {
                tween.Loops = 1;
            }
            DOTween.Remove(tween);
            _items.Add(new Item { time = atPosition, tween = tween });
            _lastTweenTime = atPosition;
            _duration = Math.Max(_duration, atPosition + tween.Delay + tween.FullDuration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { time = _duration, callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        /// <summary>Fires the callbacks whose time lies in (from, to] and renders the tweens running in that span, in the order they were added.</summary>
        internal override void RenderLoop(float from, float to)
        {
            foreach (Item item in _items.ToArray())
            {
                if (!active)
                {
                    return;
                }
                if (item.callback != null)
                {
                    if (from < item.time && item.time <= to)
                    {
                        item.callback();
                    }
                    continue;
                }
                float start = item.time + item.tween.Delay;
                float before = from < 0f ? -1f : from - start;
                if (to - start >= 0f && before < item.tween.FullDuration)
                {
                    item.tween.Goto(before, to - start);
                }
            }
        }

        private class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>Number of times the timeline plays; -1 plays it forever. Each loop restarts from the beginning.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.Loops = loops == 0 ? 1 : loops;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.Delay = delay;
            return tween;
        }

        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T OnUpdate<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onUpdate = action;
            return tween;
        }
    }
}
