/*
 * Stores velocity and movement state for an entity, while its position lives in the resolved
 * PositionComponent. MovingDirection is the unit vector from OldPosition to the current position.
 */
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
    public class MoveComponent : BaseEntityComponent
    {
        [DependentComponent(IncludeProperties = true)]
        public PositionComponent PositionComponent { get; protected set; }

        public Vector2 MaxVelocity { get; set; } = new Vector2(100, 100);

        [ComponentProperty]
        public Vector2 Velocity { get; set; }

        public Vector2 OldVelocity { get; set; }

        public Vector2 OldPosition { get; set; }

        public bool HasInertia { get; set; }

        [ComponentProperty]
        public bool IsMoving { get; set; }

        [ComponentProperty]
        public Vector2 MovingDirection
        {
            get
            {
                // For example, moving from (0,0) to (3,4) gives (0.6, 0.8). The zero check returns
                // zero when the entity has not moved, instead of normalizing a zero-length vector.
                var r = (Position - OldPosition);
                if (r != Vector2.Zero)
                    r.Normalize();
                return r;
            }
        }

        /// <summary>
        /// Reads and writes need PositionComponent resolved, otherwise they throw
        /// NullReferenceException.
        /// </summary>
        public Vector2 Position
        {
            get => PositionComponent.Position;
            set => PositionComponent.Position = value;
        }
    }
}
