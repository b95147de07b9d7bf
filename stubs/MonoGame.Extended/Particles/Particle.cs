// Stand-in for MonoGame.Extended (not served here): one live particle.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Particles;

internal class Particle
{
    public float Inception;
    public float Age;
    public Vector2 Position;
    public Vector2 Velocity;
    public Color Color;
    public float Opacity;
    public float Scale;
    public float Rotation;
    public float Mass;
}
