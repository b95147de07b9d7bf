// Stand-in for MonoGame.Extended (not served here): a font rasterized by the content pipeline, held as a SpriteFont; characters it lacks are skipped.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.BitmapFonts;

public class BitmapFont
{
    private readonly HashSet<char> _characters;

    internal BitmapFont(SpriteFont spriteFont)
    {
        SpriteFont = spriteFont;
        _characters = new HashSet<char>(spriteFont.Characters) { '\n', '\r' };
    }

    internal SpriteFont SpriteFont { get; }

    public int LineHeight => SpriteFont.LineSpacing;

    public Size2 MeasureString(string text) => SpriteFont.MeasureString(Printable(text));

    internal string Printable(string text)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;
        return text.All(_characters.Contains) ? text : new string(text.Where(_characters.Contains).ToArray());
    }
}
