/*
 * Advances every animator component each frame and draws Spriter animations. Update passes each
 * animator type's component array to that type's static Process method in a fixed sequence. The
 * Spriter animators are stepped in the middle of that sequence, using the frame time in
 * milliseconds. Draw renders each visible Spriter animator inside one sprite batch, scaled to the
 * viewport.
 */
using System;
using System.Diagnostics;
using Froggy.Android.Entities.Components;
using Froggy.Android.Maths;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;

namespace Froggy.Android.Entities.Systems
{
    public class AnimatorSystem : ComponentSystem
    {
        public AnimatorSystem(EntityComponentSystem ecs) : base(ecs)
        {
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            FloatingAnimatorComponent.Process(GetComponents<FloatingAnimatorComponent>(), gameTime);
            BubbleAnimatorComponent.Process(GetComponents<BubbleAnimatorComponent>(), gameTime);
            BounceAnimatorComponent.Process(GetComponents<BounceAnimatorComponent>(), gameTime);
            HoverFadeComponent.Process(GetComponents<HoverFadeComponent>(), gameTime);

            // Converts frame ticks to fractional milliseconds. Example: 166,667 ticks / 10,000
            // ticks per ms = 16.67 ms at 60 frames per second.
            var delta = gameTime.ElapsedGameTime.Ticks / (float)TimeSpan.TicksPerMillisecond;
            foreach (var i in GetComponents<SpriterComponent>())
            {
                // Hidden Spriter animations are not advanced, so they pick up where they stopped
                // when shown again.
                if (i.IsVisible)
                {
                    i.Animator.Update(delta);
                }
            
            }

            JumpAnimatorComponent.Process(GetComponents<JumpAnimatorComponent>(), gameTime);
            ColorBlinkAnimatorComponent.Process(GetComponents<ColorBlinkAnimatorComponent>(), gameTime);
            FlashAnimatorComponent.Process(GetComponents<FlashAnimatorComponent>(), gameTime);
            DisappearAnimatorComponent.Process(GetComponents<DisappearAnimatorComponent>(), gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Uses only the viewport scale matrix and no camera view transform, with linear
            // clamped sampling.
            Game.MainSpriteBatch.Begin(transformMatrix: Game.CameraComponent.ViewportAdapter.GetScaleMatrix(), samplerState: SamplerState.LinearClamp);
            foreach (var i in GetComponents<SpriterComponent>())
            {
                if (i.IsVisible)
                {
                    i.Animator.Draw(Game.MainSpriteBatch);
                }
            }
            Game.MainSpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
