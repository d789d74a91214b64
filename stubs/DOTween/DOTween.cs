// Stand-in for Demigiant DOTween (DG.Tweening): the DOTween and DOVirtual statics, delegates and enums,
// and the manager that moves every running tween on the Unity stand-in's player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Kept in the library's order, since inspectors store an Ease as its number.
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D }

    public enum RotateMode { Fast, FastBeyond360 }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Make(getter, setter, s => p => s + (endValue - s) * p, duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Make(getter, setter, s => p => (int)Math.Round(s + (endValue - s) * p), duration);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Make(getter, setter, s => p => s + (endValue - s) * p, duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Make(getter, setter, s => p => s + (endValue - s) * p, duration);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Make(getter, setter, s => p => s + (endValue - s) * p, duration);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return TweenManager.Make(getter, setter, s => p => new Color(s.r, s.g, s.b, s.a + (endValue - s.a) * p), duration);
        }

        /// <summary>Kills the running tweens whose target or id is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = TweenManager.Find(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId));
            foreach (var t in found)
            {
                t.DoKill(complete);
            }
            return found.Count;
        }

        /// <summary>Restarts the tweens with this target (or id) that also carry the given id.</summary>
        public static int Restart(object targetOrId, object id, bool includeDelay = true, float changeDelayTo = -1f)
        {
            var found = TweenManager.Find(t => (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) && Equals(t.id, id));
            foreach (var t in found)
            {
                t.DoRestart(includeDelay, changeDelayTo);
            }
            return found.Count;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            // Unlike the library, which also makes the callback the sequence's target so that
            // killing by the callback stops the delayed call, this sets no target, so
            // DOTween.Kill(callback) does not reach it unless the callback was also set as its id.
            var s = DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }
    }

    /// <summary>Holds the root tweens and advances them once a frame on the player loop.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            tweens.Add(t);
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.AddFrameAction(() => Update(Time.deltaTime, Time.unscaledDeltaTime));
            }
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static List<Tween> Find(Predicate<Tween> match)
        {
            return tweens.FindAll(t => t.active && match(t));
        }

        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, Func<T, Func<float, T>> from, float duration)
        {
            var t = new Tweener();
            Func<float, T> at = null;
            t.duration = duration;
            t.startup = () => at = from(getter());
            t.apply = p => setter(at(p));
            Add(t);
            return t;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !t.isPlaying)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.DoKill();
                    continue;
                }
                try
                {
                    t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    // As the library's safe mode: a tween whose target broke is dropped, the loop goes on.
                    Debug.LogWarning("DOTween: tween killed after an error: " + e);
                    t.DoKill();
                }
            }
        }
    }
}
