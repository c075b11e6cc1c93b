/*
 * Mutable two-component vector with plain arithmetic: the operators build new instances, while
 * Length and Normalize work on the current values.
 */
using System;
using System.Windows;

namespace GameLogic.Logic
{
    public class Vector2D
    {
        public Double X { get; set; }
        public Double Y { get; set; }

        public Vector2D(Double x, Double y)
        {
            X = x;
            Y = y;
        }
        public Vector2D() : this(0.0, 0.0) { }

        /// <summary>
        /// Each operator returns a new vector and leaves its operands unchanged; the Point
        /// overloads add or subtract the point's coordinates.
        /// </summary>
        public static Vector2D operator +(Vector2D v1, Vector2D v2)
        {
            return new Vector2D(v1.X + v2.X, v1.Y + v2.Y);
        }

        public static Vector2D operator +(Vector2D v1, Point p)
        {
            return new Vector2D(v1.X + p.X, v1.Y + p.Y);
        }

        public static Vector2D operator -(Vector2D v1, Vector2D v2)
        {
            return new Vector2D(v1.X - v2.X, v1.Y - v2.Y);
        }

        public static Vector2D operator -(Vector2D v1, Point p)
        {
            return new Vector2D(v1.X - p.X, v1.Y - p.Y);
        }

        public static Vector2D operator /(Vector2D v1, double d)
        {
            return new Vector2D(v1.X / d, v1.Y / d);
        }

        public static Vector2D operator *(Vector2D v1, double m)
        {
            return new Vector2D(v1.X * m, v1.Y * m);
        }

        public Double Length
        {
            get
            {
                return Math.Sqrt(X * X + Y * Y);
            }
        }

        /// <summary>
        /// Scales in place to length 1, so (3, 4) becomes (0.6, 0.8); a zero vector divides 0 by 0
        /// and becomes NaN, NaN.
        /// </summary>
        public void Normalize()
        {
            Double l = this.Length;
            X /= l;
            Y /= l;
        }
    }
}
