/*
 * Gathers collision data for an entity. Position, velocity and movement state pass through to the
 * PositionComponent and MoveComponent that the base class resolves. The bounding box and AABB come
 * from a pluggable ICollisionBoundingProvider and fall back to default values when no provider is
 * set. TouchMap keeps the current and previous contact with walls, ground and ceiling.
 */
using Froggy.Android.Primitives;

using Microsoft.Xna.Framework;

using MonoGame.Extended.Shapes;

namespace Froggy.Android.Entities.Components
{
    public class CollisionComponent : BaseEntityComponent
    {
        private ICollisionBoundingProvider _collisionBoundingProvider;

        [DependentComponent(IncludeProperties = true)]
        public PositionComponent PositionComponent { get; set; }

        [DependentComponent(IncludeProperties = true)]
        public MoveComponent MoveComponent { get; set; }

        [ComponentProperty]
        public RectangleF BoundingBox => _collisionBoundingProvider?.BoundingBox ?? default(RectangleF);

        [ComponentProperty]
        public Vector2 BoundingBoxOffset { get; set; }

        [ComponentProperty]
        public AABB AABB => _collisionBoundingProvider?.AABB ?? default(AABB);

        /// <summary>
        /// Высчитывает положение компонента коллизии
        /// </summary>
        public ICollisionBoundingProvider CollisionBoundingProvider
        {
            get => _collisionBoundingProvider;
            // Assigning a provider recalculates its boundings at once. Null is accepted, and then
            // BoundingBox and AABB return defaults.
            set
            {
                _collisionBoundingProvider = value;
                _collisionBoundingProvider?.RevalBoundings();
            }
        }

        [ComponentProperty]
        public TouchMap TouchMap { get; set; }

        /// <summary>
        /// Информация о столкновении с различными поверхностями
        /// </summary>
        public CollisionComponent()
        {
            TouchMap = new TouchMap();
        }

        /// <summary>
        /// Вызывается в случае перемещения сущности
        /// </summary>
        public void RevalBoundings()
        {
            CollisionBoundingProvider?.RevalBoundings();
        }

        /// <summary>
        /// Position, Velocity, IsMoving and MovingDirection reach through the dependency properties
        /// with no null check. They need PositionComponent and MoveComponent resolved first,
        /// otherwise access throws NullReferenceException.
        /// </summary>
        public Vector2 Position
        {
            get => PositionComponent.Position;
            set => PositionComponent.Position = value;
        }

        public Vector2 Velocity
        {
            get => MoveComponent.Velocity;
            set => MoveComponent.Velocity = value;
        }

        public bool IsMoving
        {
            get => MoveComponent.IsMoving;
            set => MoveComponent.IsMoving = value;
        }

        public Vector2 MovingDirection => MoveComponent.MovingDirection;
    }

    /// <summary>
    /// Each current-step flag (Pushes…, OnGround, AtCeiling) sits next to a previous-step flag
    /// (Pushed…, WasOnGround, WasAtCeiling). Calling PushToHistory once before contacts are
    /// recomputed makes the previous-step flags describe the prior step.
    /// </summary>
    public class TouchMap
    {
        public bool PushedRightWall { get; set; }
        public bool PushesRightWall { get; set; }
        public bool PushedLeftWall { get; set; }
        public bool PushesLeftWall { get; set; }
        public bool WasOnGround { get; set; }
        public bool OnGround { get; set; }
        public bool WasAtCeiling { get; set; }
        public bool AtCeiling { get; set; }

        public void PushToHistory()
        {
            PushedLeftWall = PushesLeftWall;
            PushedRightWall = PushesRightWall;
            WasOnGround = OnGround;
            WasAtCeiling = AtCeiling;
        }

        public override string ToString()
        {
            // Prints four 0/1 flags in the order ceiling, right wall, ground, left wall. For
            // example, only OnGround set gives "0, 0, 1, 0".
            return $"{System.Convert.ToInt32(AtCeiling)}, {System.Convert.ToInt32(PushesRightWall)}, {System.Convert.ToInt32(OnGround)}, {System.Convert.ToInt32(PushesLeftWall)}";
        }
    }
}
