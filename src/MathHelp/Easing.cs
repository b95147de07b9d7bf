/*
 * Easing curves that take t (elapsed), b (start), c (change) and d (duration) and return the value
 * at time t. Tweener calls them with exactly these four arguments.
 */
using System;

namespace Froggy.Android.MathHelp
{
    public static class Elastic
    {
        public static float EaseOut(float t, float b, float c, float d)
        {
            if (t <= 0) return b;
            // From here t is a fraction of d. The period p is 0.3·d, and s = p/4 shifts the sine
            // by a quarter period, so at fraction 0 the formula gives c·(−1)+c+b = b, which
            // matches the guard.
            if ((t /= d) >= 1) return b + c;
            var p = d * 0.3f;
            var s = p / 4;
            return (float)(c * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b);
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            if (t <= 0) return b;
            if ((t /= d / 2) >= 2) return b + c;
            var p = d * 0.3f * 1.5f;
            var s = p / 4;
            var wave = Math.Sin(((t - 1) * d - s) * (2 * Math.PI) / p);
            if (t < 1) return (float)(-0.5 * c * Math.Pow(2, 10 * (t - 1)) * wave + b);
            return (float)(0.5 * c * Math.Pow(2, -10 * (t - 1)) * wave + c + b);
        }
    }

    public static class Quartic
    {
        public static float EaseOut(float t, float b, float c, float d)
        {
            // t/d−1 runs from −1 to 0. At t=0 the result is −c·(1−1)+b = b, and at t=d it is
            // −c·(0−1)+b = b+c.
            t = t / d - 1;
            return -c * (t * t * t * t - 1) + b;
        }

        public static float EaseInOut(float t, float b, float c, float d)
        {
            if ((t /= d / 2) < 1) return c / 2 * t * t * t * t + b;
            t -= 2;
            return -c / 2 * (t * t * t * t - 2) + b;
        }
    }
}
