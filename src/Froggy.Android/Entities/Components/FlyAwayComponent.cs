
/*
 * Sends an entity's SpriterComponent flying in a straight line away from a point at a rising
 * speed. CalcDirection stores the unit vector from the given point to the sprite. Process, for
 * each enabled component, raises Speed and moves the sprite along Direction.
 */
using System;
using Microsoft.Xna.Framework;

using MonoGame.Extended;

using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Froggy.Android.Entities.Components
{
    public class FlyAwayComponent : BaseEntityComponent
    {
        /// <summary>
        /// Нормализованный вектор напровления
        /// </summary>
        public Vector2 Direction { get; private set; }

        /// <summary>
        /// Множитель ускорения
        /// </summary>
        public float Speed { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Вычисляет напровление
        /// </summary>
        /// <param name="from"></param>
        public void CalcDirection(Vector2 from)
        {
            Direction = Entity.GetFirstComponent<SpriterComponent>().Position - from;
            Direction = Direction.NormalizedCopy();
        }

        public static void Process(FlyAwayComponent[] components, GameTime gameTime)
        {
            foreach (var flyAwayComponent in components)
            {
                if (!flyAwayComponent.IsEnabled)
                {
                    continue;
                }

                // Both lines scale by elapsed milliseconds divided by 20. For example, with 16 ms
                // frames Speed grows by 0.8 each frame and the step is Speed×0.8. The per-frame
                // step therefore grows linearly, and the distance covered grows roughly with the
                // square of time.
                flyAwayComponent.Speed += (gameTime.ElapsedGameTime.Ticks / (float)TimeSpan.TicksPerMillisecond) / 20f;
                flyAwayComponent.Entity.GetFirstComponent<SpriterComponent>().Position += flyAwayComponent.Direction * flyAwayComponent.Speed * (gameTime.ElapsedGameTime.Ticks / (float)TimeSpan.TicksPerMillisecond) / 20f;
            }
        }
    }
}
