// Stand-in for DOTween's entry point: starts tweens and sequences and advances them once per frame from the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        private static readonly List<Tween> _playing = new List<Tween>();

        static DOTween()
        {
            Engine.onFrame += Update;
        }

        /// <summary>Nothing to set up here: tweens are plain objects and need no pools.</summary>
        public static IDOTweenInit Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            return new Initializer();
        }

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Play(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Play(new TweenerCore<Vector2>(getter, setter, endValue, duration,
                (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t)));
        }

        /// <summary>Kills every playing tween or sequence whose target is the given object; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in _playing.ToArray())
            {
                if (tween.active && Equals(tween.target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Remove(Tween tween)
        {
            _playing.Remove(tween);
        }

        private static T Play<T>(T tween) where T : Tween
        {
            _playing.Add(tween);
            return tween;
        }

        /// <summary>
        /// Advances every playing tween by the frame's time. A tween whose setter or callback throws is logged and
        /// killed, so one broken tween does not stop the others.
        /// </summary>
        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in _playing.ToArray())
            {
                if (!tween.active || tween.nested)
                {
                    continue;
                }
                try
                {
                    tween.Step(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    tween.Kill();
                }
            }
        }

        private class Initializer : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                return this;
            }
        }
    }
}
