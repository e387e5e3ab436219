// Stand-in for the UIGradient helper that UITextGradient calls: direction vectors and the rect-to-gradient position matrix.
using System;
using UnityEngine;

public static class UIGradientUtils
{
    // Corners of a quad in vertex order (top-left, top-right, bottom-right, bottom-left) in a unit rect.
    public static readonly Vector2[] VerticePositions = { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) };

    public struct Matrix2x3
    {
        public float m00, m01, m02, m10, m11, m12;

        public static Vector2 operator *(Matrix2x3 m, Vector2 v) => new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
    }

    public static Vector2 RotationDir(float angle)
    {
        double rad = angle * Math.PI / 180;
        return new Vector2((float)Math.Cos(rad), (float)Math.Sin(rad));
    }

    // Maps a point of rect to gradient space: y runs 0..1 along dir across the rect, x 0..1 across it.
    public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
    {
        var across = new Vector2(-dir.y, dir.x);
        float along = Math.Abs(dir.x) * rect.width + Math.Abs(dir.y) * rect.height;
        float side = Math.Abs(across.x) * rect.width + Math.Abs(across.y) * rect.height;
        var c = rect.center;
        return new Matrix2x3
        {
            m00 = across.x / side, m01 = across.y / side, m02 = 0.5f - (across.x * c.x + across.y * c.y) / side,
            m10 = dir.x / along, m11 = dir.y / along, m12 = 0.5f - (dir.x * c.x + dir.y * c.y) / along
        };
    }
}
