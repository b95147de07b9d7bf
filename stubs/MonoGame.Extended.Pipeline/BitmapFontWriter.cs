// Stand-in for MonoGame.Extended (not served here): writes a BitmapFont as its SpriteFont, read back by MonoGame.Extended's BitmapFontReader.
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace MonoGame.Extended.Pipeline;

[ContentTypeWriter]
public class BitmapFontWriter : ContentTypeWriter<BitmapFontContent>
{
    protected override void Write(ContentWriter output, BitmapFontContent value) => output.WriteObject(value.SpriteFont);

    public override string GetRuntimeReader(TargetPlatform targetPlatform) => "MonoGame.Extended.BitmapFonts.BitmapFontReader, MonoGame.Extended";

    public override string GetRuntimeType(TargetPlatform targetPlatform) => "MonoGame.Extended.BitmapFonts.BitmapFont, MonoGame.Extended";
}
