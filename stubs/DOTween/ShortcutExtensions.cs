// Stand-in for Demigiant DOTween (DG.Tweening): the shortcut tweens on Transform, Material and
// SpriteRenderer, and the audio module's AudioSource fade (DOMove, DOScale, DORotate, DOPath, DOShake/DOPunch,
// DOColor, DOFade, DOKill ...).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener On(this Tweener t, object target)
        {
            t.target = target;
            return t;
        }

        static Tweener Lerp(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            return DOTween.To(getter, setter, end, duration);
        }

        /// <summary>
        /// snapping is ignored here and in every other move shortcut in this stub, while DOTween
        /// rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Lerp(() => target.position, x => target.position = x, endValue, duration).On(target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration).On(target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration).On(target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Lerp(() => target.localPosition, x => target.localPosition = x, endValue, duration).On(target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration).On(target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration).On(target);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition.z, z => target.localPosition = new Vector3(target.localPosition.x, target.localPosition.y, z), endValue, duration).On(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp(() => target.localScale, x => target.localScale = x, endValue, duration).On(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration).On(target);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration).On(target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, mode).On(target);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(() => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, mode).On(target);
        }

        /// <summary>Fast turns each angle the short way round; FastBeyond360 goes to the angles as given.</summary>
        static Tweener Rotate(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration, RotateMode mode)
        {
            return TweenManager.Make(getter, setter, s =>
            {
                Vector3 e = end;
                // Only Fast gets special handling; any other mode goes straight to the given
                // angles here. In DOTween the axis-add modes instead add the given value to the
                // current rotation.
                if (mode == RotateMode.Fast)
                {
                    e = new Vector3(s.x + Turn(s.x, end.x), s.y + Turn(s.y, end.y), s.z + Turn(s.z, end.z));
                }
                return p => s + (e - s) * p;
            }, duration);
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            // randomness is ignored in this stub, which picks each shake offset fully at random on
            // every axis. DOTween uses randomness to limit how far each shake's direction may
            // turn.
            return TweenManager.Make<Vector3>(() => target.localEulerAngles, x => target.localEulerAngles = x, s =>
            {
                int n = Math.Max(1, (int)(vibrato * duration));
                var shakes = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    shakes[i] = strength * new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                }
                return p =>
                {
                    float k = Mathf.Clamp01(p) * n;
                    int i = Math.Min((int)k, n - 1);
                    Vector3 offset = shakes[i] + (shakes[i + 1] - shakes[i]) * (k - i);
                    return s + offset * (fadeOut ? 1f - Mathf.Clamp01(p) : 1f);
                };
            }, duration).SetEase(Ease.Linear).On(target);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenManager.Make<Vector3>(() => target.localScale, x => target.localScale = x, s => p =>
            {
                float wave = (float)Math.Sin(Mathf.Clamp01(p) * Math.PI * (2 * Math.Max(vibrato, 1) - 1));
                if (wave < 0f)
                {
                    wave *= Mathf.Clamp01(elasticity);
                }
                return s + punch * wave * (1f - Mathf.Clamp01(p));
            }, duration).SetEase(Ease.Linear).On(target);
        }

        /// <summary>
        /// resolution, pathMode and gizmoColor are ignored here. In DOTween resolution sets how
        /// finely curved paths are split, and pathMode steers orientation when a look-ahead is
        /// used.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return TweenManager.Make(() => target.position, x => target.position = x, s => Path(s, path, pathType), duration).On(target);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return TweenManager.Make(() => target.localPosition, x => target.localPosition = x, s => Path(s, path, pathType), duration).On(target);
        }

        /// <summary>A path from the start through the waypoints, its progress shared out by segment length.</summary>
        static Func<float, Vector3> Path(Vector3 start, Vector3[] waypoints, PathType pathType)
        {
            var points = new List<Vector3> { start };
            points.AddRange(waypoints);
            int m = points.Count - 1;
            var ends = new float[m + 1];
            for (int i = 1; i <= m; i++)
            {
                ends[i] = ends[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }
            return p =>
            {
                if (m == 0)
                {
                    return start;
                }
                float d = Mathf.Clamp01(p) * ends[m];
                int i = 1;
                while (i < m && ends[i] < d)
                {
                    i++;
                }
                float len = ends[i] - ends[i - 1];
                float u = len > 0f ? (d - ends[i - 1]) / len : 1f;
                Vector3 a = points[i - 1], b = points[i];
                if (pathType == PathType.Linear)
                {
                    return a + (b - a) * u;
                }
                Vector3 a0 = i > 1 ? points[i - 2] : a, b1 = i < m ? points[i + 1] : b;
                float u2 = u * u, u3 = u2 * u;
                return 0.5f * (2f * a + (b - a0) * u + (2f * a0 - 5f * a + 4f * b - b1) * u2 + (3f * a - a0 - 3f * b + b1) * u3);
            };
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return DOTween.To(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration).On(target);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return DOTween.To(() => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration).On(target);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, x => target.color = x, endValue, duration).On(target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).On(target);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.To(() => target.volume, x => target.volume = x, Mathf.Clamp01(endValue), duration).On(target);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
