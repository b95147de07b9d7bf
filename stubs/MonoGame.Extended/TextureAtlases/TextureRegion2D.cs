// Stand-in for MonoGame.Extended (not served here): a texture taken as one region, its whole bounds.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.TextureAtlases;

public class TextureRegion2D
{
    public TextureRegion2D(Texture2D texture)
    {
        Texture = texture;
        Bounds = texture.Bounds;
    }

    public Texture2D Texture { get; }

    public Rectangle Bounds { get; }

    public int Width => Bounds.Width;

    public int Height => Bounds.Height;
}
