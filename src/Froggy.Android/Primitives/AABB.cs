using Microsoft.Xna.Framework;

namespace Froggy.Android.Primitives
{
    /// <summary>
    ///     Axis-aligned bounding box: centre and half size
    /// </summary>
    public struct AABB
    {
        public AABB(Vector2 center, Vector2 halfSize)
        {
            Center = center;
            HalfSize = halfSize;
        }

        public Vector2 Center { get; }

        public Vector2 HalfSize { get; }
    }
}
