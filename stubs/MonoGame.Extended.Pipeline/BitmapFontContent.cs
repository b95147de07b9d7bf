// Stand-in for MonoGame.Extended (not served here): pipeline content of a BitmapFont, a rasterized SpriteFont.
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace MonoGame.Extended.Pipeline;

public class BitmapFontContent
{
    public BitmapFontContent(SpriteFontContent spriteFont)
    {
        SpriteFont = spriteFont;
    }

    public SpriteFontContent SpriteFont { get; }
}
