// Stand-in for MonoGame.Extended (not served here): Rectangle to RectangleF.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Shapes;

public static class RectangleExtensions
{
    public static RectangleF ToRectangleF(this Rectangle rectangle) => rectangle;
}
