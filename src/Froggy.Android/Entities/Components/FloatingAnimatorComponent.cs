/*
 * Makes a sprite bob up and down. Each instance picks a random phase, and on attachment it
 * captures the SpriteComponent's position as the rest point. The static Process moves each enabled
 * component's sprite to that rest point plus a sine offset. Setting Enabled to false puts the
 * sprite back at the rest point.
 */
using System;


using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
    public class FloatingAnimatorComponent : BaseEntityComponent
    {
        private bool _enabled;
        private static readonly Random Random = new Random();

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                // Disabling needs an attached Entity that has a SpriteComponent.
                if (!_enabled)
                {
                    Entity.GetFirstComponent<SpriteComponent>().Position = InitialOffset;
                }
            }
        }

        /// <summary>
        ///     Смещение от начальной позиции
        /// </summary>
        public float Offset { get; set; }

        public FloatingAnimatorComponent()
        {
            // Random.Next(90000)/100f gives a phase from 0 to 899.99. The Random is static and
            // shared, so instances made one after another still get different phases.
            StartOffset = Random.Next(90000)/100f;
            OnAttachedToEntity += FloatingAnimatorComponent_OnAttachedToEntity;
        }

        private void FloatingAnimatorComponent_OnAttachedToEntity(object sender, EventArgs e)
        {
            InitialOffset = Entity.GetFirstComponent<SpriteComponent>().Position;
        }

        public Vector2 InitialOffset { get; set; }

        private float StartOffset { get; set; }

        public static void Process(FloatingAnimatorComponent[] components, GameTime gameTime)
        {
            foreach (var floatingAnimatorComponent in components)
            {
                if (!floatingAnimatorComponent.Enabled)
                {
                    continue;
                }

                // The amplitude is 3 and the period is 2π seconds, and the phase is halved. For
                // example, with StartOffset 0 the offset is 0 at t=0 and 3 at t≈1.57 s. The result
                // is added to InitialOffset, never to the current position, so it does not drift.
                floatingAnimatorComponent.Offset = (float)Math.Sin((float)gameTime.TotalGameTime.TotalSeconds + floatingAnimatorComponent.StartOffset/2f)*3;
                floatingAnimatorComponent.Entity.GetFirstComponent<SpriteComponent>().Position = floatingAnimatorComponent.InitialOffset + new Vector2(0, floatingAnimatorComponent.Offset);
            }
        }
    }
}
