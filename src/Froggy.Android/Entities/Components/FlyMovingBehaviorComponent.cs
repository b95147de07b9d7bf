/*
 * Makes a visible fly hover in a looping path around the SpriterComponent position captured when
 * the component is attached. Each instance gets a random phase and random X and Y frequency
 * multipliers. Process skips components that are disabled or whose sprite is hidden, so a fly
 * hidden by a catch stops moving.
 */
using System;


using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
    public class FlyMovingBehaviorComponent : BaseEntityComponent
    {
        private readonly float _multiplyY;
        private readonly float _multiplyX;

        public bool IsEnabled { get; set; }

        public float OffsetY { get; set; }

        public float OffsetX { get; set; }

        private static readonly Random Random = new Random();

        public FlyMovingBehaviorComponent()
        {
            StartOffset = Random.Next(90000)/100f;
            OnAttachedToEntity += (sender, args) =>
            {
                InitialOffset = Entity.GetFirstComponent<SpriterComponent>().Position;
            };

            // Random.Next has an exclusive upper bound, so the X multiplier falls in 2.0–4.9 and
            // the Y multiplier in 2.0–3.9. Unequal frequencies bend the path away from a plain
            // ellipse.
            _multiplyX = Random.Next(20, 50)/10f;
            _multiplyY = Random.Next(20, 40)/10f;
        }

        public Vector2 InitialOffset { get; set; }

        private float StartOffset { get; set; }

        public static void Process(FlyMovingBehaviorComponent[] components, GameTime gameTime)
        {
            foreach (var flyMovingBehaviorComponent in components)
            {
                if (!flyMovingBehaviorComponent.Entity.GetFirstComponent<SpriterComponent>().IsVisible || !flyMovingBehaviorComponent.IsEnabled)
                {
                    continue;
                }

                flyMovingBehaviorComponent.OffsetY = (float)Math.Sin(((float)gameTime.TotalGameTime.TotalSeconds + flyMovingBehaviorComponent.StartOffset) * flyMovingBehaviorComponent._multiplyY) * 16;
                flyMovingBehaviorComponent.OffsetX = (float)Math.Cos(((float)gameTime.TotalGameTime.TotalSeconds + flyMovingBehaviorComponent.StartOffset) * flyMovingBehaviorComponent._multiplyX) * 19;
                // The offset is applied to InitialOffset, so it never builds up. It is also scaled
                // by elapsed milliseconds divided by 15. For example, at 15 ms per frame the
                // factor is 1, giving at most 9.5 sideways and 16 vertically, and longer frames
                // widen the swing.
                flyMovingBehaviorComponent.Entity.GetFirstComponent<SpriterComponent>().Position = flyMovingBehaviorComponent.InitialOffset + new Vector2(flyMovingBehaviorComponent.OffsetX/2, flyMovingBehaviorComponent.OffsetY) * (gameTime.ElapsedGameTime.Ticks / (float)TimeSpan.TicksPerMillisecond) / 15f;
            }
        }
    }
}
