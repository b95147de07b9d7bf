// Stand-in for MonoGame.Extended (not served here): swirls particles by turning their velocity at a steady rate.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Particles.Modifiers;

public class VortexModifier : IModifier
{
    private const float TurnRate = 0.5f;

    void IModifier.Update(float elapsedSeconds, Particle particle) =>
        particle.Velocity = Vector2.Transform(particle.Velocity, Matrix.CreateRotationZ(TurnRate * elapsedSeconds));
}
