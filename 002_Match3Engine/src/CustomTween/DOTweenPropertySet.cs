/*
 * Drives transform and UI animations from AnimationCurves set in the inspector, on top of DOTween.
 * DOTweenAnimationSet builds a curved path with DOTweenMoveCurveSet and starts a DOPath tween
 * along it. On every tween update it samples the scale, rotation and alpha curves at the tween's
 * elapsed fraction and writes them to whichever targets were passed. The curve structs hold
 * nothing but their curves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CustomTween {
    [Serializable]
    public struct DOTweenCurveSet {
        public AnimationCurve curveX;
        public AnimationCurve curveY;
        public AnimationCurve curveZ;

        public void DOPlay(float time, Action<Vector3> setter) {
            // float.Equals treats NaN as equal to NaN, so a NaN time is caught here and the target
            // is left unchanged.
            if (time.Equals(float.NaN))
                return;

            var x = curveX.Evaluate(time);
            var y = curveY.Evaluate(time);
            var z = curveZ.Evaluate(time);

            setter?.Invoke(new Vector3(x, y, z));
        }
    }

    [Serializable]
    public struct DOTweenCurve {
        public AnimationCurve curve;

        public void DOPlay(float time, Action<float> setter) {
            if (time.Equals(float.NaN))
                return;

            var value = curve.Evaluate(time);

            setter?.Invoke(value);
        }
    }

    [Serializable]
    public struct DOTweenMoveCurveSet {
        public AnimationCurve curve;

        /// <summary>
        /// Each curve key becomes one path point. The key time places a base point along the
        /// straight line from start to end. The key value scales the start-to-end vector into an
        /// offset, which is rotated by the angle between the two points taken as vectors from the
        /// origin. Example: start (1,0,0), end (0,1,0) and key (0.5, 0.2) give a 90° angle, base
        /// (0.5,0.5,0), offset (-0.2,0.2,0) rotated to (0.2,0.2), and point (0.7,0.7,0).
        /// </summary>
        public void BuildPathByAnimationCurves(Vector3 startPoint, Vector3 endPoint, out Vector3[] points) {
            // With fewer than two keys there is no shape to follow, so the path is the straight
            // segment from start to end.
            if (curve.keys.Length < 2) {
                points = new Vector3[] { startPoint, endPoint };
                return;
            }

            points = new Vector3[curve.keys.Length];

            // Vector3.Angle returns degrees while Mathf.Cos and Mathf.Sin take radians, so the
            // angle is converted to radians.
            float angle = Vector3.Angle(startPoint, endPoint) * Mathf.Deg2Rad;
            Vector3 diff = endPoint - startPoint;
            for (int i = 0; i < curve.keys.Length; ++i) {
                Vector3 pos = diff * curve.keys[i].time + startPoint;
                Vector3 off = diff * curve.keys[i].value;
                float rotateX = off.x * Mathf.Cos(angle) + off.y * Mathf.Sin(angle);
                float rotateY = -off.x * Mathf.Sin(angle) + off.y * Mathf.Cos(angle);
                points[i] = new Vector3(rotateX, rotateY) + pos;
            }
        }
    }

    [Serializable]
    public struct DOTweenAnimationSet {
        public string id;
        public float duration;
        public float delay;
        public PathType pathType;
        public AnimationCurve easeCurve;

        public DOTweenCurveSet scale;

        public DOTweenCurveSet rotation;

        public DOTweenMoveCurveSet move;

        public DOTweenCurve alpha;

        private void Update(Tween tween, Transform targetTransform, Graphic targetGraphic, CanvasGroup targetCanvasGroup, SpriteRenderer targetRenderer) {
            // A lambda inside a struct cannot capture the struct's instance fields, so the curve
            // sets are copied into locals that the OnUpdate callback can close over.
            var scaleSet = scale;
            var rotationSet = rotation;
            var alphaSet = alpha;

            tween.OnUpdate(() => {
                // ElapsedPercentage runs from 0 to 1, so the curves are sampled by the fraction of
                // the tween that has passed rather than by seconds.
                var time = tween.ElapsedPercentage();

                if (targetTransform) {
                    scaleSet.DOPlay(time, x => targetTransform.localScale = x);
                    rotationSet.DOPlay(time, x => targetTransform.localEulerAngles = x);
                }

                if (targetGraphic) {
                    // Only alpha comes from the curve; the current RGB is read back each frame, so
                    // other changes to the color are kept.
                    alphaSet.DOPlay(time, x => targetGraphic.color = new Color(targetGraphic.color.r, targetGraphic.color.g, targetGraphic.color.b, x));
                }

                if (targetCanvasGroup) {
                    alphaSet.DOPlay(time, x => targetCanvasGroup.alpha = x);
                }

                if (targetRenderer) {
                    alphaSet.DOPlay(time, x => targetRenderer.color = new Color(targetRenderer.color.r, targetRenderer.color.g, targetRenderer.color.b, x));
                }
            });
        }

        public Tween DOPlay(Transform targetTransform, Vector3 startPoint, Vector3 endPoint, Graphic targetGraphic = null, CanvasGroup targetGroup = null, SpriteRenderer targetRenderer = null, float _duration = -1) {
            Vector3[] path = null;
            move.BuildPathByAnimationCurves(startPoint, endPoint, out path);

            var tween = targetTransform.DOPath(path, duration, pathType).SetEase(easeCurve).SetDelay(delay);

            Update(tween, targetTransform, targetGraphic, targetGroup, targetRenderer);

            return tween;
        }

        /// <summary>
        /// Attaches the curve-driven scale, rotation and alpha updates to a tween built elsewhere;
        /// any target left null is skipped.
        /// </summary>
        public Tween DOPlay(Tween tween, Transform targetTransform = null, Graphic targetGraphic = null, CanvasGroup targetGroup = null, SpriteRenderer targetRenderer = null) {
            Update(tween, targetTransform, targetGraphic, targetGroup, targetRenderer);
            return tween;
        }
    }
}
