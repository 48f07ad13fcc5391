using System;
using System.Drawing;

namespace OpenTkMoleView
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The vector from one point to another (to - from).
        /// </summary>
        public Vector2(PointF from, PointF to)
            : this(to.X - from.X, to.Y - from.Y)
        {
        }

        /// <summary>
        /// Scales the vector to length 1 and returns its former length. A zero vector stays zero.
        /// </summary>
        public float Normalize()
        {
            float length = (float)Math.Sqrt(X * X + Y * Y);
            if (length > 0)
            {
                X /= length;
                Y /= length;
            }
            return length;
        }

        public static Vector2 Multiply(Vector2 v, float k)
        {
            return new Vector2(v.X * k, v.Y * k);
        }
    }
}
