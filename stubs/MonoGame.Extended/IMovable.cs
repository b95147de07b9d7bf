// Stand-in for MonoGame.Extended (not served here): something with a position.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended;

public interface IMovable
{
    Vector2 Position { get; set; }
}
