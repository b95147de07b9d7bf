// Stand-in for MonoGame.Extended (not served here): a circle with float centre and radius.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Shapes;

public readonly struct CircleF
{
    public CircleF(Vector2 center, float radius)
    {
        Center = center;
        Radius = radius;
    }

    internal Vector2 Center { get; }

    internal float Radius { get; }
}
