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

            _multiplyX = Random.Next(20, 50)/10f;
            _multiplyY = Random.Next(20, 40)/10f;
        }

        public Vector2 InitialOffset { get; set; }

        private float StartOffset { get; set; }

        public static void Process(FlyMovingBehaviorComponent[] components, GameTime gameTime)
        {
            foreach (var floatingAnimatorComponent in components)
            {
                if (!floatingAnimatorComponent.Entity.GetFirstComponent<SpriterComponent>().IsVisible || !floatingAnimatorComponent.IsEnabled)
                {
                    continue;
                }

                floatingAnimatorComponent.OffsetY = (float)Math.Sin(((float)gameTime.TotalGameTime.TotalSeconds + floatingAnimatorComponent.StartOffset) * floatingAnimatorComponent._multiplyY) * 16;
                floatingAnimatorComponent.OffsetX = (float)Math.Cos(((float)gameTime.TotalGameTime.TotalSeconds + floatingAnimatorComponent.StartOffset) * floatingAnimatorComponent._multiplyX) * 19;
                floatingAnimatorComponent.Entity.GetFirstComponent<SpriterComponent>().Position = floatingAnimatorComponent.InitialOffset + new Vector2(floatingAnimatorComponent.OffsetX/2, floatingAnimatorComponent.OffsetY) * (gameTime.ElapsedGameTime.Ticks / 10000f) / 15f;
            }
        }
    }
}
