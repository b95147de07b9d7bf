// Stand-in for MonoGame.Extended (not served here): SpriteBatch.DrawString with a BitmapFont.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.BitmapFonts;

public static class BitmapFontExtensions
{
    public static void DrawString(this SpriteBatch spriteBatch, BitmapFont font, string text, Vector2 position, Color color) =>
        spriteBatch.DrawString(font.SpriteFont, font.Printable(text), position, color);

    public static void DrawString(this SpriteBatch spriteBatch, BitmapFont font, string text, Vector2 position, Color color,
        float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) =>
        spriteBatch.DrawString(font.SpriteFont, font.Printable(text), position, color, rotation, origin, scale, effects, layerDepth);
}
