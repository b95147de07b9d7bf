/*
 * Base screen that owns an entity component system and a full-screen fade overlay. Update and Draw
 * forward to that system; Draw first stretches an optional background image over the camera
 * bounds, then draws the entities, and while a fade is running it draws a white overlay on top.
 * Reset creates the tweener that FadeTransition and ShowWithTransition depend on, so it has to run
 * before either is used, and it starts a fade-in. ShowWithTransition starts a fade-out and, once
 * the tween ends, shows the target screen and hides this one.
 */
using Froggy.Android.Localization;

namespace Froggy.Android.Screens.GUI
{
    using Entities;

    using Entities.Components;

    using MathHelp;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    using MonoGame.Extended;
    using MonoGame.Extended.Screens;
    using MonoGame.Extended.Shapes;

    using System;

    public class ExtendedScreen : Screen
    {
        protected readonly FroggyGame Game;

        private ScreenTransition _fadeTransition;

        /// <summary>
        /// Runs from 0 to 1 over 500 ms with quartic easing; it is created in Reset.
        /// </summary>
        private Tweener _fadeTransitionTweener;

        public bool EnableUserInput { get; set; } = true;

        #region Properties

        protected Texture2D BackgroundImage { get; set; }

        #endregion

        protected ExtendedScreen(FroggyGame game)
        {
            this.Game = game;
            this.EntityComponentSystem = new EntityComponentSystem(game, this);
        }

        public ScreenTransition FadeTransition
        {
            get { return _fadeTransition; }
            // Setting None stops the tweener; setting In or Out rewinds it and starts it again
            // from 0.
            private set
            {
                _fadeTransition = value;

                if (_fadeTransition == ScreenTransition.None)
                {
                    _fadeTransitionTweener.Stop();
                }
                else
                {
                    _fadeTransitionTweener.Reset();
                    _fadeTransitionTweener.Start();
                }
            }
        }

        public EntityComponentSystem EntityComponentSystem { get; }

        public virtual void Reset()
        {
            // Each Reset builds a new tweener, so Ended handlers added to the previous one by
            // ShowWithTransition no longer fire.
            _fadeTransitionTweener = new Tweener(0, 1, TimeSpan.FromMilliseconds(500), Quartic.EaseInOut);
            _fadeTransitionTweener.Stop();
            // When the tween finishes, the fade state returns to None, which stops the tweener and
            // removes the overlay.
            _fadeTransitionTweener.Ended += () =>
            {
                FadeTransition = ScreenTransition.None;
            };

            FadeTransition = ScreenTransition.In;
        }

        public override void Initialize()
        {
            this.EntityComponentSystem.Initialize();

            base.Initialize();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            this.EntityComponentSystem.Update(gameTime);

            // The tweener advances only while a fade is active.
            if (FadeTransition != ScreenTransition.None)
            {
                this._fadeTransitionTweener.Update(gameTime);
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (BackgroundImage != null)
            {
                // The background uses the viewport's scale matrix and fills the camera's bounding
                // rectangle.
                Game.MainSpriteBatch.Begin(SpriteSortMode.Deferred, transformMatrix: Game.CameraComponent.ViewportAdapter.GetScaleMatrix());

                Game.MainSpriteBatch.Draw(BackgroundImage, Game.CameraComponent.Camera.BoundingRectangle.ToRectangle(), Color.White);
                Game.MainSpriteBatch.End();
            }

            this.EntityComponentSystem.Draw(gameTime);

            if (FadeTransition != ScreenTransition.None)
            {
                // Overlay alpha for In is (1 - position) * 255, fading from opaque white to clear;
                // for Out it is position * 255. At position 0.25, In gives 191 and Out gives 64.
                var fadePos = _fadeTransitionTweener.Position;
                Game.MainSpriteBatch.Begin(SpriteSortMode.Deferred, transformMatrix: Game.CameraComponent.ViewportAdapter.GetScaleMatrix());

                Game.MainSpriteBatch.FillRectangle(
                        Game.CameraComponent.Camera.BoundingRectangle,
                        Color.FromNonPremultiplied(
                            255,
                            255,
                            255,
                            (int)Math.Round(((FadeTransition == ScreenTransition.In
                                                 ? 1 - fadePos
                                                 : fadePos) * 255))));

                Game.MainSpriteBatch.End();
            }

            base.Draw(gameTime);
        }

        public void ShowWithTransition<T>(bool hideThis = true, bool reset = true) where T : Screen
        {
            // Each call adds one more handler to the current tweener, and it stays attached until
            // Reset replaces the tweener. It runs after the handler from Reset that sets the state
            // back to None.
            this._fadeTransitionTweener.Ended += () =>
                {
                    var screen = this.ScreenManager.FindScreen<T>();
                    // When reset is true, the target's Reset runs before Show, which starts the
                    // target's own fade-in.
                    if (reset)
                    {
                        (screen as ExtendedScreen).Reset();
                    }

                    screen.Show();
                    this.Hide();
                };

            // Starting Out makes this screen fade to white before the switch.
            FadeTransition = ScreenTransition.Out;
        }
    }
}
