// Stand-in for MonoGame.Extended (not served here): runs its interpolators with the particle's age (0 at release, 1 at the end of its term).
using System;
using MonoGame.Extended.Particles.Modifiers.Interpolators;

namespace MonoGame.Extended.Particles.Modifiers;

public class AgeModifier : IModifier
{
    public IInterpolator[] Interpolators { get; set; } = Array.Empty<IInterpolator>();

    void IModifier.Update(float elapsedSeconds, Particle particle)
    {
        foreach (var interpolator in Interpolators)
            interpolator.Update(particle.Age, particle);
    }
}
