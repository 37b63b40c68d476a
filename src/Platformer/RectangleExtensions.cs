using System;
using Microsoft.Xna.Framework;

namespace Platformer
{
    public static class RectangleExtensions
    {
        /// <summary>
        /// How far, on each axis, rectA must move to stop overlapping rectB: the sign points away
        /// from rectB's centre. Zero when the rectangles do not overlap.
        /// </summary>
        public static Vector2 GetIntersectionDepth(this Rectangle rectA, Rectangle rectB)
        {
            Vector2 halfA = new Vector2(rectA.Width, rectA.Height) / 2.0f;
            Vector2 halfB = new Vector2(rectB.Width, rectB.Height) / 2.0f;
            Vector2 distance = new Vector2(rectA.Left, rectA.Top) + halfA - new Vector2(rectB.Left, rectB.Top) - halfB;
            Vector2 minDistance = halfA + halfB;

            if (Math.Abs(distance.X) >= minDistance.X || Math.Abs(distance.Y) >= minDistance.Y)
                return Vector2.Zero;

            return new Vector2(
                distance.X > 0 ? minDistance.X - distance.X : -minDistance.X - distance.X,
                distance.Y > 0 ? minDistance.Y - distance.Y : -minDistance.Y - distance.Y);
        }

        /// <summary>The point at the middle of the bottom edge.</summary>
        public static Vector2 GetBottomCenter(this Rectangle rect)
        {
            return new Vector2(rect.X + rect.Width / 2.0f, rect.Bottom);
        }
    }
}
