// Stand-in for Demigiant DOTween (DG.Tweening): the ease curves, as the usual easing equations.
using System;

namespace DG.Tweening
{
    internal static class EaseMath
    {
        const float Pi = (float)Math.PI;

        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            if (t <= 0f && ease != Ease.INTERNAL_Zero)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Pi / 2f);
                case Ease.OutSine: return (float)Math.Sin(t * Pi / 2f);
                case Ease.InOutSine: return (1f - (float)Math.Cos(t * Pi)) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? Evaluate(Ease.InCirc, 2 * t, overshoot) / 2f : 0.5f + Evaluate(Ease.OutCirc, 2 * t - 1, overshoot) / 2f;
                // The elastic eases ignore overshoot here and always use one fixed curve; in
                // DOTween the same setting acts as the elastic amplitude, and a period value also
                // shapes the curve.
                case Ease.InElastic: return 1f - Evaluate(Ease.OutElastic, 1 - t, overshoot);
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic: return t < 0.5f ? Evaluate(Ease.InElastic, 2 * t, overshoot) / 2f : 0.5f + Evaluate(Ease.OutElastic, 2 * t - 1, overshoot) / 2f;
                case Ease.InBack: return (overshoot + 1) * t * t * t - overshoot * t * t;
                case Ease.OutBack: return 1f - Evaluate(Ease.InBack, 1 - t, overshoot);
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, 2 * t, overshoot * 1.525f) / 2f : 0.5f + Evaluate(Ease.OutBack, 2 * t - 1, overshoot * 1.525f) / 2f;
                case Ease.InBounce: return 1f - Evaluate(Ease.OutBounce, 1 - t, overshoot);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1 - 2 * t)) / 2f : (1f + OutBounce(2 * t - 1)) / 2f;
                case Ease.INTERNAL_Zero: return 1f;
                default: return t;
            }
        }

        static float In(float t, int n) => (float)Math.Pow(t, n);

        static float Out(float t, int n) => 1f - (float)Math.Pow(1 - t, n);

        static float InOut(float t, int n) => t < 0.5f ? In(2 * t, n) / 2f : 0.5f + Out(2 * t - 1, n) / 2f;

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d)
            {
                return n * t * t;
            }
            if (t < 2 / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5 / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
