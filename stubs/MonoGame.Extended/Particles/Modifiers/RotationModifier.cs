// Stand-in for MonoGame.Extended (not served here): spins particles at a rate in radians per second.
namespace MonoGame.Extended.Particles.Modifiers;

public class RotationModifier : IModifier
{
    public float RotationRate { get; set; }

    void IModifier.Update(float elapsedSeconds, Particle particle) => particle.Rotation += RotationRate * elapsedSeconds;
}
