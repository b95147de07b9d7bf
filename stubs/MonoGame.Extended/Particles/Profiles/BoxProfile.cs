// Stand-in for MonoGame.Extended (not served here): releases particles from a random point on the outline of a box centred on the trigger point, heading anywhere.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Particles.Profiles;

public class BoxProfile : Profile
{
    public float Width { get; set; }

    public float Height { get; set; }

    public override void GetOffsetAndHeading(out Vector2 offset, out Vector2 heading)
    {
        var along = Random.NextSingle(0, 2 * (Width + Height));
        if (along < Width)
            offset = new Vector2(along, 0);
        else if (along < Width + Height)
            offset = new Vector2(Width, along - Width);
        else if (along < 2 * Width + Height)
            offset = new Vector2(along - Width - Height, Height);
        else
            offset = new Vector2(0, along - 2 * Width - Height);
        offset -= new Vector2(Width / 2, Height / 2);
        Random.NextUnitVector(out heading);
    }
}
