/*
 * Entity position that SpriteComponent and TextStringComponent read through their dependency.
 */
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
    public class PositionComponent: BaseEntityComponent
    {
        [ComponentProperty]
        public Vector2 Position { get; set; }
    }
}
