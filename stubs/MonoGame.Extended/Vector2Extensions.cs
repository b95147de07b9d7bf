// Stand-in for MonoGame.Extended (not served here): Vector2 helpers.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended;

public static class Vector2Extensions
{
    public static Vector2 NormalizedCopy(this Vector2 vector)
    {
        var copy = vector;
        copy.Normalize();
        return copy;
    }
}
