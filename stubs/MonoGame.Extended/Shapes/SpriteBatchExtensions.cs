// Stand-in for MonoGame.Extended (not served here): lines, rectangles and circles drawn with a 1x1 white texture.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.Shapes;

public static class SpriteBatchExtensions
{
    private static Texture2D _pixel;

    public static void DrawLine(this SpriteBatch spriteBatch, float x1, float y1, float x2, float y2, Color color) =>
        spriteBatch.DrawLine(new Vector2(x1, y1), new Vector2(x2, y2), color, 1);

    public static void DrawLine(this SpriteBatch spriteBatch, Vector2 point1, Vector2 point2, Color color, float thickness)
    {
        var delta = point2 - point1;
        var angle = MathF.Atan2(delta.Y, delta.X);
        spriteBatch.Draw(GetPixel(spriteBatch), point1, null, color, angle, new Vector2(0, 0.5f), new Vector2(delta.Length(), thickness), SpriteEffects.None, 0);
    }

    public static void FillRectangle(this SpriteBatch spriteBatch, RectangleF rectangle, Color color) =>
        spriteBatch.Draw(GetPixel(spriteBatch), rectangle.Location, null, color, 0, Vector2.Zero, rectangle.Size, SpriteEffects.None, 0);

    public static void FillRectangle(this SpriteBatch spriteBatch, Vector2 location, Size2 size, Color color) =>
        spriteBatch.FillRectangle(new RectangleF(location, size), color);

    public static void DrawRectangle(this SpriteBatch spriteBatch, Vector2 location, Size2 size, Color color) =>
        spriteBatch.DrawRectangle(new RectangleF(location, size), color, 1);

    public static void DrawRectangle(this SpriteBatch spriteBatch, RectangleF rectangle, Color color, float thickness)
    {
        var side = Math.Max(0, rectangle.Height - 2 * thickness);
        spriteBatch.FillRectangle(new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, thickness), color);
        spriteBatch.FillRectangle(new RectangleF(rectangle.X, rectangle.Y + rectangle.Height - thickness, rectangle.Width, thickness), color);
        spriteBatch.FillRectangle(new RectangleF(rectangle.X, rectangle.Y + thickness, thickness, side), color);
        spriteBatch.FillRectangle(new RectangleF(rectangle.X + rectangle.Width - thickness, rectangle.Y + thickness, thickness, side), color);
    }

    public static void DrawCircle(this SpriteBatch spriteBatch, Vector2 center, float radius, int sides, Color color) =>
        spriteBatch.DrawCircle(new CircleF(center, radius), sides, color, 1);

    public static void DrawCircle(this SpriteBatch spriteBatch, CircleF circle, int sides, Color color, float thickness)
    {
        var previous = circle.Center + new Vector2(circle.Radius, 0);
        for (var i = 1; i <= sides; i++)
        {
            var angle = MathHelper.TwoPi * i / sides;
            var next = circle.Center + circle.Radius * new Vector2(MathF.Cos(angle), MathF.Sin(angle));
            spriteBatch.DrawLine(previous, next, color, thickness);
            previous = next;
        }
    }

    private static Texture2D GetPixel(SpriteBatch spriteBatch)
    {
        if (_pixel == null || _pixel.IsDisposed || _pixel.GraphicsDevice != spriteBatch.GraphicsDevice)
        {
            _pixel = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
            _pixel.SetData(new[] { Color.White });
        }

        return _pixel;
    }
}
