// Stand-in for MonoGame.Extended (not served here): how many particles a trigger releases and the ranges their starting values are drawn from.
namespace MonoGame.Extended.Particles;

public class ParticleReleaseParameters
{
    public int Quantity { get; set; } = 1;

    public Range<float> Speed { get; set; }

    public Range<float> Rotation { get; set; }

    // The particle's size in pixels (its texture's larger side is scaled to it).
    public Range<float> Scale { get; set; }

    public Range<float> Opacity { get; set; }

    public Range<float> Mass { get; set; }
}
