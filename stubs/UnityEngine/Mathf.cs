// Stand-in for UnityEngine's Mathf: float math helpers with the engine's names.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f;

        public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
        public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
                return target;
            // Where target or current is NaN, Math.Sign throws ArithmeticException here; the
            // engine's Mathf.Sign gives -1 and steps down by maxDelta.
            return current + Math.Sign(target - current) * maxDelta;
        }
    }
}
