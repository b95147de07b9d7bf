// Stand-in for SpriterDotNet.MonoGame (not served here): the sprite interface, its Texture2D implementation and the draw info.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpriterDotNet.MonoGame
{
    /// <summary>A drawable sprite; MonoGameAnimator draws the TextureSprite behind it.</summary>
    public interface ISprite
    {
    }

    internal class TextureSprite : ISprite
    {
        internal readonly Texture2D Texture;

        internal TextureSprite(Texture2D texture)
        {
            Texture = texture;
        }
    }

    /// <summary>Where and how one sprite is drawn on screen; MonoGameAnimator keeps spare ones in the stack it was given.</summary>
    public class SpriteDrawInfo
    {
        internal Texture2D Texture;
        internal Vector2 Position, Origin, Scale;
        internal float Rotation;
        internal Color Color;
        internal SpriteEffects Effects;
    }
}
