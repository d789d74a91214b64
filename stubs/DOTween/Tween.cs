// Stand-in for Demigiant DOTween (DG.Tweening): Tween, Tweener and Sequence, with their timing
// (delay, loops, ease) and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id, target;
        internal TweenCallback onPlay, onStart, onUpdate, onComplete, onKill;

        internal float duration, delay, overshoot = 1.70158f;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType;
        internal AnimationCurve easeCurve;
        internal bool autoKill = true, isIndependentUpdate;
        internal Sequence parent;

        internal bool active = true, isPlaying = true, isComplete, started, playPending = true;
        internal float elapsedDelay;
        /// <summary>Time played past the delay, loops included.</summary>
        internal float elapsed;

        /// <summary>Time position with loops, without the delay; setting it jumps there.</summary>
        public float fullPosition
        {
            get { return elapsed; }
            set { GoTo(Math.Max(value, 0f)); }
        }

        internal int Loops => parent != null && loops < 0 ? 1 : loops;

        internal float FullDuration => Loops < 0 ? float.PositiveInfinity : duration * Loops;

        internal void Advance(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            GoTo(elapsed + dt);
        }

        /// <summary>Moves to a time (delay excluded), firing the callbacks met on the way.</summary>
        internal void GoTo(float time)
        {
            if (!active)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
            }
            if (playPending)
            {
                playPending = false;
                Fire(onPlay);
            }
            float full = FullDuration;
            bool complete = time >= full;
            if (complete)
            {
                time = full;
            }
            else
            {
                isComplete = false;
            }
            int oldLoop = duration > 0 ? (int)(elapsed / duration) : 0;
            int loop = complete ? Math.Max(Loops - 1, 0) : duration > 0 ? (int)(time / duration) : 0;
            float pos = complete ? duration : time - loop * duration;
            for (int i = oldLoop; i < loop; i++)
            {
                Apply(i, duration, i == oldLoop);
            }
            elapsed = time;
            Apply(loop, pos, loop == oldLoop);
            Fire(onUpdate);
            if (complete && !isComplete && active)
            {
                isComplete = true;
                isPlaying = false;
                Fire(onComplete);
                if (autoKill && parent == null)
                {
                    DoKill();
                }
            }
        }

        void Apply(int loop, float pos, bool sameLoop)
        {
            // Only Yoyo changes the time here; any other loop type plays like Restart. In DOTween,
            // Incremental loops instead move the start and end values on by the full change each
            // loop.
            float t = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;
            ApplyAt(duration > 0 ? t / duration : 1f, loop, sameLoop);
        }

        internal float EaseValue(float p)
        {
            // An AnimationCurve is read at p itself here. DOTween stretches progress over the time
            // of the curve's last key, so a curve that does not end at time 1 plays differently.
            return easeCurve != null ? easeCurve.Evaluate(p) : EaseMath.Evaluate(easeType, p, overshoot);
        }

        internal void Rewind()
        {
            if (started)
            {
                RewindValues();
            }
            elapsed = 0f;
            elapsedDelay = 0f;
            isComplete = false;
        }

        internal void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: error inside a tween callback: " + e);
            }
        }

        internal void DoKill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                DoComplete();
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            (this as Sequence)?.KillParts();
            Fire(onKill);
        }

        /// <summary>Jumps to the end; without callbacks a sequence's own callbacks are skipped on the way.</summary>
        internal void DoComplete(bool withCallbacks = true)
        {
            if (active && Loops >= 0 && !isComplete)
            {
                elapsedDelay = delay;
                var s = this as Sequence;
                if (s != null)
                {
                    s.muteCallbacks = !withCallbacks;
                }
                GoTo(FullDuration);
                if (s != null)
                {
                    s.muteCallbacks = false;
                }
            }
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!active)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                delay = changeDelayTo;
            }
            Rewind();
            if (!includeDelay)
            {
                elapsedDelay = delay;
            }
            isPlaying = true;
            playPending = true;
        }

        internal abstract void Startup();

        /// <summary>Sets the target at eased progress p of the given loop.</summary>
        internal abstract void ApplyAt(float p, int loop, bool sameLoop);

        internal abstract void RewindValues();
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal Tweener()
        {
            easeType = Ease.OutQuad;
        }

        internal override void Startup()
        {
            startup();
        }

        internal override void ApplyAt(float p, int loop, bool sameLoop)
        {
            apply(EaseValue(p));
        }

        internal override void RewindValues()
        {
            apply(EaseValue(0f));
        }
    }

    public sealed class Sequence : Tween
    {
        class Part
        {
            public Tween tween;
            public TweenCallback callback;
            public float at;
            public bool fired;
        }

        readonly List<Part> parts = new List<Part>();
        float lastStart;
        internal bool muteCallbacks;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void DoInsert(float at, Tween t)
        {
            if (t == null)
            {
                return;
            }
            TweenManager.Remove(t);
            t.parent = this;
            t.isPlaying = false;
            lastStart = at;
            parts.Add(new Part { tween = t, at = at });
            duration = Math.Max(duration, at + t.delay + t.FullDuration);
        }

        internal void DoInsertCallback(float at, TweenCallback callback)
        {
            parts.Add(new Part { callback = callback, at = at });
            duration = Math.Max(duration, at);
        }

        internal void DoAppendInterval(float interval)
        {
            duration += interval;
        }

        internal float LastStart => lastStart;

        internal override void Startup()
        {
        }

        internal override void ApplyAt(float p, int loop, bool sameLoop)
        {
            if (!sameLoop && loopType == LoopType.Restart)
            {
                RewindValues();
            }
            float time = EaseValue(p) * duration;
            // Parts not reached yet go back to their start first, the latest first, so the parts
            // applied after them win on a shared target.
            for (int i = parts.Count - 1; i >= 0; i--)
            {
                var part = parts[i];
                if (time < part.at)
                {
                    part.fired = false;
                }
                var t = part.tween;
                if (t != null && t.started && (t.elapsed > 0f || t.isComplete) && time - part.at - t.delay < 0f)
                {
                    t.Rewind();
                }
            }
            foreach (var part in parts)
            {
                if (part.callback != null)
                {
                    if (!part.fired && time >= part.at)
                    {
                        part.fired = true;
                        if (!muteCallbacks)
                        {
                            Fire(part.callback);
                        }
                    }
                    continue;
                }
                var t = part.tween;
                float local = time - part.at - t.delay;
                if (local >= 0f && !(t.isComplete && local >= t.FullDuration))
                {
                    t.GoTo(Math.Min(local, t.FullDuration));
                }
            }
        }

        internal override void RewindValues()
        {
            for (int i = parts.Count - 1; i >= 0; i--)
            {
                parts[i].fired = false;
                if (parts[i].tween != null)
                {
                    parts[i].tween.Rewind();
                }
            }
        }

        internal void KillParts()
        {
            foreach (var part in parts)
            {
                if (part.tween != null)
                {
                    part.tween.DoKill();
                }
            }
        }
    }
}
