// Stand-in for MonoGame.Extended (not served here): rasterizes a .spritefont's font with MonoGame's FontDescriptionProcessor and keeps it as a BitmapFont.
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace MonoGame.Extended.Pipeline;

[ContentProcessor(DisplayName = "BitmapFont - MonoGame.Extended stand-in")]
public class BitmapFontProcessor : ContentProcessor<FontDescription, BitmapFontContent>
{
    public override BitmapFontContent Process(FontDescription input, ContentProcessorContext context) =>
        new BitmapFontContent(new FontDescriptionProcessor().Process(input, context));
}
