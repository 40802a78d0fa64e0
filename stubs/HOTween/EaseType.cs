// Stand-in for HOTween's EaseType and its easing equations (Penner's), by which tweens advance.
using System;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce,
        AnimationCurve
    }

    static class Easing
    {
        // t runs 0..1; the result is the share of the way from start to end.
        internal static float Evaluate(EaseType ease, AnimationCurve curve, float t)
        {
            switch (ease)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case EaseType.EaseInQuad: return In(t, 2);
                case EaseType.EaseOutQuad: return Out(t, 2);
                case EaseType.EaseInOutQuad: return InOut(t, 2);
                case EaseType.EaseInCubic: return In(t, 3);
                case EaseType.EaseOutCubic: return Out(t, 3);
                case EaseType.EaseInOutCubic: return InOut(t, 3);
                case EaseType.EaseInQuart: return In(t, 4);
                case EaseType.EaseOutQuart: return Out(t, 4);
                case EaseType.EaseInOutQuart: return InOut(t, 4);
                case EaseType.EaseInQuint: return In(t, 5);
                case EaseType.EaseOutQuint: return Out(t, 5);
                case EaseType.EaseInOutQuint: return InOut(t, 5);
                case EaseType.EaseInExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case EaseType.EaseOutExpo: return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseInOutExpo:
                    if (t == 0f || t == 1f) return t;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case EaseType.EaseInCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case EaseType.EaseInOutCirc:
                    return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1 - 4 * t * t)) : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1f);
                case EaseType.EaseInElastic: return 1f - OutElastic(1f - t);
                case EaseType.EaseOutElastic: return OutElastic(t);
                // Each half reuses OutElastic's 0.3 period, squeezed into half the time; HOTween's
                // in-out elastic, after Penner, uses one 0.45 period over the whole tween, so this
                // stub wobbles faster.
                case EaseType.EaseInOutElastic: return t < 0.5f ? 0.5f * (1f - OutElastic(1f - 2 * t)) : 0.5f * OutElastic(2 * t - 1) + 0.5f;
                case EaseType.EaseInBack: return t * t * (2.70158f * t - 1.70158f);
                case EaseType.EaseOutBack: { float u = t - 1; return u * u * (2.70158f * u + 1.70158f) + 1f; }
                case EaseType.EaseInOutBack:
                    // Each half is plain back easing, overshooting by the same 1.70158 as
                    // EaseInBack; HOTween's in-out back multiplies the overshoot by 1.525, so it
                    // swings further past both ends.
                    return t < 0.5f ? 0.5f * Evaluate(EaseType.EaseInBack, null, 2 * t) : 0.5f * Evaluate(EaseType.EaseOutBack, null, 2 * t - 1) + 0.5f;
                case EaseType.EaseInBounce: return 1f - OutBounce(1f - t);
                case EaseType.EaseOutBounce: return OutBounce(t);
                case EaseType.EaseInOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2 * t)) : 0.5f * OutBounce(2 * t - 1) + 0.5f;
                case EaseType.AnimationCurve: return curve != null ? curve.Evaluate(t) : t;
            }
            return t;
        }

        static float In(float t, int p) { return (float)Math.Pow(t, p); }
        static float Out(float t, int p) { return 1f - (float)Math.Pow(1 - t, p); }
        static float InOut(float t, int p) { return t < 0.5f ? 0.5f * (float)Math.Pow(2 * t, p) : 1f - 0.5f * (float)Math.Pow(2 - 2 * t, p); }
        static float OutElastic(float t)
        {
            if (t == 0f || t == 1f) return t;
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
        }
        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5 / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
