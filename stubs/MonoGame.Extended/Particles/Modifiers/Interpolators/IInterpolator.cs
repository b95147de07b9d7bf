// Stand-in for MonoGame.Extended (not served here): sets a particle property from an amount between 0 and 1.
namespace MonoGame.Extended.Particles.Modifiers.Interpolators;

public interface IInterpolator
{
    internal void Update(float amount, Particle particle);
}
