// Stand-in for MonoGame.Extended (not served here): fades particles out linearly over their term.
namespace MonoGame.Extended.Particles.Modifiers;

public class OpacityFastFadeModifier : IModifier
{
    void IModifier.Update(float elapsedSeconds, Particle particle) => particle.Opacity = 1 - particle.Age;
}
