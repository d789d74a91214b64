// Stand-in for Demigiant DOTween (DG.Tweening): the chained settings (SetEase, SetDelay, OnComplete, ...),
// sequence building (Append, Join, InsertCallback, ...) and control calls (Play, Pause, Kill, Complete, ...).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            t.easeCurve = null;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.overshoot = overshoot;
            return t.SetEase(ease);
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.easeCurve = animCurve;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started)
            {
                t.delay = delay;
                t.elapsedDelay = 0f;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (!t.started)
            {
                // Unlike the library, which turns any count below -1 into -1 (endless loops), this
                // keeps such a count as given; a count of 0 becomes 1 in both.
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.DoInsert(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.DoInsert(s.LastStart, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.DoInsertCallback(s.duration, callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.DoInsertCallback(atPosition, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.DoAppendInterval(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isPlaying && !t.isComplete)
            {
                t.isPlaying = true;
                t.playPending = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (t == null)
            {
                return;
            }
            if (t.isPlaying)
            {
                t.Pause();
            }
            else
            {
                t.Play();
            }
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            t?.DoRestart(includeDelay, changeDelayTo);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }

        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            t?.DoComplete(withCallbacks);
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return includeLoops ? t.FullDuration : t.duration;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            float full = includeLoops ? t.FullDuration : t.duration;
            float elapsed = includeLoops || t.duration <= 0f ? t.elapsed : t.elapsed - (int)(t.elapsed / t.duration) * t.duration;
            // An endless tween, whose full duration is infinite, gives 1 here, where the library
            // divides by that infinite length and gives 0.
            return full > 0f && !float.IsInfinity(full) ? elapsed / full : 1f;
        }
    }
}
