// Stand-in for MonoGame.Extended (not served here): where a released particle starts (offset from the trigger point) and which way it heads.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Particles.Profiles;

public abstract class Profile
{
    public enum CircleRadiation
    {
        None,
        In,
        Out
    }

    protected static readonly FastRandom Random = new FastRandom(System.Random.Shared.Next());

    public abstract void GetOffsetAndHeading(out Vector2 offset, out Vector2 heading);
}
