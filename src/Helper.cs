/*
 * Converts between angles and 2D vectors: AngleToV2 scales the cosine and sine of a radian angle
 * by length, and the other two use Atan2(Y, X), returning radians or degrees.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// 雑用まとめ
/// </summary>
public static class Helper
{
    public static Vector2 AngleToV2(float angle, float length)
    {
        return new Vector2((float)Math.Cos(angle) * length, (float)Math.Sin(angle) * length);
    }

    public static float V2ToAngle(Vector2 direction)
    {
        return (float)Math.Atan2(direction.Y, direction.X);
    }

    public static float V2ToAngleDegree(Vector2 direction)
    {
        return MathHelper.ToDegrees((float)Math.Atan2(direction.Y, direction.X));
    }
}
