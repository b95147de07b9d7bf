// Stand-in for MonoGame.Extended (not served here): reads a BitmapFont (a SpriteFont inside) from an xnb written by MonoGame.Extended.Pipeline.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.BitmapFonts;

public class BitmapFontReader : ContentTypeReader<BitmapFont>
{
    protected override BitmapFont Read(ContentReader input, BitmapFont existingInstance) =>
        new BitmapFont(input.ReadObject<SpriteFont>());
}
