/*
 * Contract for components exposing a bounding rectangle and AABB that RevalBoundings recomputes.
 */
using MonoGame.Extended.Shapes;
using Froggy.Android.Primitives;

namespace Froggy.Android.Entities.Components
{
    public interface ICollisionBoundingProvider
    {
        RectangleF BoundingBox { get; }
        AABB AABB { get; }
        void RevalBoundings();
    }
}
