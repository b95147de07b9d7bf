// Stand-in for MonoGame.Extended (not served here): changes each live particle every update.
namespace MonoGame.Extended.Particles.Modifiers;

public interface IModifier
{
    internal void Update(float elapsedSeconds, Particle particle);
}
