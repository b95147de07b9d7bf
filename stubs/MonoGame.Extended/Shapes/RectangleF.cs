// Stand-in for MonoGame.Extended (not served here): an axis-aligned rectangle with float coordinates.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Shapes;

public struct RectangleF
{
    /// <summary>
    /// Internal here, while MonoGame.Extended's RectangleF has public X and Y fields.
    /// </summary>
    internal float X;
    internal float Y;
    public float Width;
    public float Height;

    public RectangleF(float x, float y, float width, float height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public RectangleF(Vector2 position, Size2 size) : this(position.X, position.Y, size.Width, size.Height)
    {
    }

    public float Left => X;

    public Vector2 Location => new Vector2(X, Y);

    public Size2 Size => new Vector2(Width, Height);

    public Vector2 Center => new Vector2(X + Width / 2, Y + Height / 2);

    public bool Contains(Point point) => point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;

    public Rectangle ToRectangle() => new Rectangle((int)X, (int)Y, (int)Width, (int)Height);

    public static implicit operator RectangleF(Rectangle rectangle) => new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
}
