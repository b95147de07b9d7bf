/*
 * Turns mouse input into hover, click and press-and-hold events on MouseListenerComponent. Each
 * Update tests every listener against its SpriteComponent's bounding box and against the hitbox of
 * its entity's first SpriterComponent. Each test keeps last frame's flags and sets this frame's. A
 * fresh press sets RequestRunAction. After the pass, only the first listener with a pending
 * request runs its action, and every request still pending is cleared, so queued presses produce
 * at most one action per frame. Listeners are skipped while the screen has user input disabled.
 * Draw shows a growing ring while a hold is in progress.
 */
using System.Linq;
using Froggy.Android.Components;
using Froggy.Android.Entities.Components;
using Froggy.Android.Maths;
using Froggy.Android.Screens.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended;
using MonoGame.Extended.BitmapFonts;
using MonoGame.Extended.Shapes;

namespace Froggy.Android.Entities.Systems
{
    public class MouseSystem : ComponentSystem
    {
        private readonly EntityComponentSystem _parent;

        public MouseSystem(EntityComponentSystem parent) : base(parent)
        {
            _parent = parent;
        }

        public override void Update(GameTime gameTime)
        {
            var components = GetComponents<MouseListenerComponent>();
            foreach (var component in components)
            {
                ProcessSprite(gameTime, component);
                // Both tests run for every listener that qualifies. When an entity has both a
                // sprite and a Spriter, the Spriter test runs second, and its hover and click
                // flags are the ones kept.
                ProcessSpriter(gameTime, component);
            }

            // Collection order decides which pending request wins.
            GetComponents<MouseListenerComponent>().FirstOrDefault(x => x.RequestRunAction)?.RunAction();
            // Where is evaluated lazily, during the loop below, so it sees the flags as they are
            // after the action has run.
            var rest = GetComponents<MouseListenerComponent>().Where(x => x.RequestRunAction);

            foreach (var i in rest)
            {
                i.RequestRunAction = false;
            }

            base.Update(gameTime);
        }

        private void ProcessSpriter(GameTime gameTime, MouseListenerComponent component)
        {
            var spriterComponent = component.Entity.GetFirstComponent<SpriterComponent>();
            // Returns early if there is no Spriter, it is hidden, it has zero scale or an empty
            // hitbox, the listener is disabled, or input is off. The flags then keep their
            // previous values.
            if (spriterComponent == null || !spriterComponent.IsVisible || spriterComponent.Animator.Scale == Vector2.Zero || spriterComponent.Hitbox.Size == Size2.Empty || !component.IsEnabled || !_parent.Screen.EnableUserInput) return;
            component.WasHovered = component.IsHover;
            component.IsHover = spriterComponent.Hitbox.Contains(Game.UserInputComponent.MouseState.Position);
            component.WasClicked = component.IsClicked;
            component.IsClicked = component.IsHover && Game.UserInputComponent.MouseState.LeftButton == ButtonState.Pressed;

            // Fires on the press edge: not clicked last frame, clicked now. This path has no hold
            // handling.
            if (!component.WasClicked && component.IsClicked && _parent.Screen.FadeTransition == ScreenTransition.None)
            {
                component.RequestRunAction = true;
            }
        }

        private void ProcessSprite(GameTime gameTime, MouseListenerComponent component)
        {
            if (component.SpriteComponent == null || !component.SpriteComponent.IsVisible || component.SpriteComponent.Scale == Vector2.Zero || !component.IsEnabled || !_parent.Screen.EnableUserInput) return;

            component.WasHovered = component.IsHover;
            component.IsHover = component.SpriteComponent.BoundingBox.Contains(Game.UserInputComponent.MouseState.Position);
            component.WasClicked = component.IsClicked;
            component.IsClicked = component.IsHover && Game.UserInputComponent.MouseState.LeftButton == ButtonState.Pressed;

            // With HoldTime 0, a plain press fires through RequestRunAction, but only if no screen
            // fade is running.
            if (component.HoldTime == 0 && !component.WasClicked && component.IsClicked && _parent.Screen.FadeTransition == ScreenTransition.None)
            {
                component.RequestRunAction = true;
            }

            // While held, Holded builds up in milliseconds. The action runs directly, not through
            // the request, and Holded resets, so a continued hold repeats the action. Example:
            // with HoldTime 500 and 16 ms frames, Holded reaches 512 after 32 frames, and the
            // action runs on frame 33.
            if (component.HoldTime != 0 && component.IsClicked && _parent.Screen.FadeTransition == ScreenTransition.None)
            {
                if (component.Holded >= component.HoldTime)
                {
                    component.Holded = 0;
                    component.RunAction();

                }
                else
                {
                    // TimeSpan.Milliseconds is only the millisecond part of the elapsed time, from
                    // 0 to 999.
                    component.Holded += gameTime.ElapsedGameTime.Milliseconds;
                }
            }

            // Releasing the button, or sliding off the box while pressed, resets the hold
            // progress.
            if (!component.IsClicked && component.WasClicked)
            {
                component.Holded = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            var mouseComponent = GetComponents<MouseListenerComponent>();
            foreach (var i in mouseComponent)
            {
                if (i.HoldTime != 0 && i.Holded != 0)
                {
                    _parent.Engine.MainSpriteBatch.Begin(transformMatrix: _parent.Engine.CameraComponent.ViewportAdapter.GetScaleMatrix());
                    // The hold ratio runs from 0 to 1. The radius factor eases from 0.5 to 1 and
                    // the thickness from 0 to half the box width. Example: Holded 250 of 500 gives
                    // a ratio of 0.5, a radius of width/4 × 0.75, and a thickness of width/4.
                    var circleRadius = MathHelper.SmoothStep(0.5f, 1, (float)i.Holded / i.HoldTime);
                    var thickness = MathHelper.SmoothStep(0, i.SpriteComponent.BoundingBox.Width / 2, (float)i.Holded / i.HoldTime);
                    _parent.Engine.MainSpriteBatch.DrawCircle(new CircleF(i.SpriteComponent.BoundingBox.Center, (i.SpriteComponent.BoundingBox.Width / 4) * circleRadius), 32, Color.DarkRed, thickness);
                    _parent.Engine.MainSpriteBatch.End();
                }
            }

            base.Draw(gameTime);
        }
    }
}
