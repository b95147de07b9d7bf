/*
 * Fades a sprite's alpha between 1 and 0.7 on hover, using a 650 ms quartic ease-out Tweener. The
 * Ended handler stops and reverses the tweener, so runs alternate between fading out and fading
 * back in. Process starts a run when hover begins, or when the pointer stays away while the sprite
 * is not fully opaque. It then copies the tweener's position into SpriteComponent.Alpha.
 */
using System;

using Froggy.Android.MathHelp;

using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
    public class HoverFadeComponent : BaseEntityComponent
    {
        [DependentComponent(IncludeProperties = true)]
        public SpriteComponent SpriteComponent { get; protected set; }

        [DependentComponent(IncludeProperties = true)]
        public MouseListenerComponent MouseListenerComponent { get; protected set; }

        public Tweener Tweener { get; }

        public bool IsReversed { get; set; }

        public HoverFadeComponent()
        {
            Tweener = new Tweener(1, 0.7f, TimeSpan.FromMilliseconds(650), Quartic.EaseOut);

            // IsReversed flips on every completed run and tracks which way the next run will go.
            Tweener.Ended += () =>
            {
                Tweener.Stop();
                Tweener.Reverse();
                IsReversed = !IsReversed;
            };

            // The tweener is stopped at construction so no fade runs before the first hover.
            Tweener.Stop();
        }

        public static void Process(HoverFadeComponent[] components, GameTime gameTime)
        {
            foreach (var hoverFadeComponent in components)
            {
                // IsHover together with !WasHovered is true only on the frame hover begins, so
                // holding the hover does not restart the fade.
                if (hoverFadeComponent.MouseListenerComponent.IsHover && !hoverFadeComponent.MouseListenerComponent.WasHovered)
                {
                    hoverFadeComponent.Tweener.Stop();
                    hoverFadeComponent.Tweener.Start();
                }

                // After a completed fade-out the Ended handler has reversed the tweener, so this
                // run takes the alpha back toward 1. The Running check keeps it from restarting a
                // run that is still in progress.
                if (!hoverFadeComponent.MouseListenerComponent.IsHover && !hoverFadeComponent.MouseListenerComponent.WasHovered && !hoverFadeComponent.Tweener.Running && hoverFadeComponent.SpriteComponent.Alpha != 1)
                {
                    hoverFadeComponent.Tweener.Stop();
                    hoverFadeComponent.Tweener.Start();
                }


                hoverFadeComponent.Tweener.Update(gameTime);
                // Alpha is overwritten every frame, so any other code that sets this sprite's
                // alpha is replaced.
                hoverFadeComponent.SpriteComponent.Alpha = hoverFadeComponent.Tweener.Position;

            }
        }
    }
}
