// Stand-in for MonoGame.Extended (not served here): SpriteBatch.Draw of every live particle of an effect.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.Particles;

public static class ParticleExtensions
{
    public static void Draw(this SpriteBatch spriteBatch, ParticleEffect effect)
    {
        foreach (var emitter in effect.Emitters)
        {
            var region = emitter.TextureRegion;
            var origin = new Vector2(region.Width / 2f, region.Height / 2f);
            var size = Math.Max(1, Math.Max(region.Width, region.Height));
            foreach (var particle in emitter.Particles)
            {
                spriteBatch.Draw(region.Texture, particle.Position, region.Bounds, particle.Color * particle.Opacity,
                    particle.Rotation, origin, particle.Scale / size, SpriteEffects.None, 0);
            }
        }
    }
}
