// Stand-in for MonoGame.Extended (not served here): blends a particle's colour from an initial to a final HSL colour.
namespace MonoGame.Extended.Particles.Modifiers.Interpolators;

public class ColorInterpolator : IInterpolator
{
    public HslColor InitialColor { get; set; }

    public HslColor FinalColor { get; set; }

    void IInterpolator.Update(float amount, Particle particle) => particle.Color = HslColor.Lerp(InitialColor, FinalColor, amount).ToRgb();
}
