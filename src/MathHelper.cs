using UnityEngine;

namespace Assets.Scripts.Utilities
{
    public static class MathHelper
    {
        /// <summary>
        /// Quadratic ease in and out on 0 to 1: slow at both ends, 0.5 at the middle.
        /// </summary>
        public static float EaseInOutQuad(float t)
        {
            return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        /// <summary>
        /// Width and height of the box that holds a width x height rectangle turned by degrees.
        /// </summary>
        public static float[] GetRotatedDimensions(float degrees, float width, float height)
        {
            float radians = degrees * Mathf.Deg2Rad;
            float cos = System.Math.Abs(Mathf.Cos(radians));
            float sin = System.Math.Abs(Mathf.Sin(radians));
            return new[] { width * cos + height * sin, width * sin + height * cos };
        }

        /// <summary>
        /// Where the point (x, y) of a width x height box lies once the box turns by degrees about
        /// its centre.
        /// </summary>
        public static float[] RotatePointInBox(float x, float y, float degrees, float width, float height)
        {
            float radians = degrees * Mathf.Deg2Rad;
            float dx = x - width / 2;
            float dy = y - height / 2;
            return new[]
            {
                dx * Mathf.Cos(radians) - dy * Mathf.Sin(radians) + width / 2,
                dx * Mathf.Sin(radians) + dy * Mathf.Cos(radians) + height / 2
            };
        }
    }
}
