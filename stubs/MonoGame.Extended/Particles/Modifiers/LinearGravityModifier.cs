// Stand-in for MonoGame.Extended (not served here): accelerates particles along a direction, in proportion to their mass.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Particles.Modifiers;

public class LinearGravityModifier : IModifier
{
    public Vector2 Direction { get; set; }

    public float Strength { get; set; }

    void IModifier.Update(float elapsedSeconds, Particle particle) =>
        particle.Velocity += Direction * Strength * particle.Mass * elapsedSeconds;
}
