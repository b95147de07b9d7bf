// Stand-in for MonoGame.Extended (not served here): a 2D size, as text measuring and RectangleF.Size give it.
using System;
using Microsoft.Xna.Framework;

namespace MonoGame.Extended;

public readonly struct Size2
{
    public static readonly Size2 Empty = new Size2(0, 0);

    /// <summary>
    /// Internal here, as is Height, while MonoGame.Extended's Size2 exposes both publicly.
    /// </summary>
    internal Size2(float width, float height)
    {
        Width = width;
        Height = height;
    }

    public float Width { get; }

    internal float Height { get; }

    public static bool operator ==(Size2 a, Size2 b) => a.Width == b.Width && a.Height == b.Height;

    public static bool operator !=(Size2 a, Size2 b) => !(a == b);

    public override bool Equals(object obj) => obj is Size2 other && this == other;

    public override int GetHashCode() => HashCode.Combine(Width, Height);

    public static implicit operator Size2(Vector2 vector) => new Size2(vector.X, vector.Y);

    public static implicit operator Vector2(Size2 size) => new Vector2(size.Width, size.Height);
}
