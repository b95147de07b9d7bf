/*
 * Draws a debug panel: a red-bordered box listing watched values, plus blue outlines of every
 * SpriterComponent hitbox in the InGameScreen's entity system. Watchers are added through Watch
 * and re-evaluated on each Update, and Draw renders the text they last produced. Each
 * DebugOverlayWatcher reads a reflected property, calls a parameterless delegate, or uses ToString
 * on the stored object, and it turns any exception into an error flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.BitmapFonts;
using MonoGame.Extended.Shapes;
using Froggy.Android.Components;
using Froggy.Android.Entities.Components.Debug;
using System.Collections.Generic;
using Froggy.Android.Screens;

namespace Froggy.Android.Entities.Components.Debug
{
    /// <summary>
    /// обертка для вывода отладочной информации.
    /// </summary>
    public class DebugOverlay : DrawableEngineComponent, IMovable
    {
        /// <summary>
        /// Kept in registration order, and each watcher's index sets its row in Draw.
        /// </summary>
        private List<DebugOverlayWatcher> _watchers;

        public Vector2 Position { get; set; }

        public Vector2 Size { get; set; }

        public DebugOverlay(FroggyGame game) : base(game)
        {
            this.Position = new Vector2(0, 0);
            this.Size = new Vector2(300, 200);
            this._watchers = new List<DebugOverlayWatcher>();
           
        }

        /// <summary>
        /// A parameterless delegate gives a live value. Any other object shows its own ToString, so
        /// a boxed value type stays fixed at the value passed in.
        /// </summary>
        public void Watch(string name, object prop)
        {
            this._watchers.Add(new DebugOverlayWatcher(name, prop));
        }

        /// <summary>
        /// Reads target's public property propName by reflection on every Update. A null target
        /// throws here, and an unknown name leaves Target null, so the watcher reports an error.
        /// </summary>
        public void Watch(string name, object target, string propName)
        {
            this._watchers.Add(new DebugOverlayWatcher(name, target, propName));
        }

        /// <summary>
        /// An unnamed watcher draws its value alone, without a "name: " prefix.
        /// </summary>
        public void Watch(object prop)
        {
            this.Watch(string.Empty, prop);
        }

        public override void Update(GameTime gameTime)
        {
            foreach (var item in this._watchers)
            {
                item.Update();
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            var matrix = this.Game.CameraComponent.ViewportAdapter.GetScaleMatrix();
            this.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,matrix);
            SpriteBatch.DrawRectangle(
                new RectangleF(this.Position, this.Size), Color.IndianRed, 2);
            var i = 0;
            for (; i < _watchers.Count; i++)
            {
                var watch = _watchers[i];
                // Row i sits at Position plus (5, i × LineHeight), so with a 20-unit line height
                // the third watcher (i = 2) starts 40 units down. Red marks a watcher whose last
                // Update failed.
                this.SpriteBatch.DrawString(
                    this.Game.Fonts.MainFont,
                    string.IsNullOrWhiteSpace(watch.Name)
                        ? watch.Value
                        : string.Format("{0}: {1}", watch.Name, watch.Value),
                    this.Position + new Vector2(5, i * this.Game.Fonts.MainFont.LineHeight),
                    watch.IsError ? Color.Red : Color.White);
            }
            // Looks up the InGameScreen through the ScreenComponent on every draw and outlines the
            // Hitbox each SpriterComponent currently holds.
            var sprites=Game.ScreenComponent.FindScreen<InGameScreen>().EntityComponentSystem.Entities.GetComponents<SpriterComponent>();
            foreach (var sprite in sprites)
            {
                SpriteBatch.DrawRectangle(sprite.Hitbox,Color.Blue,2);
            }


            this.SpriteBatch.End();

            this.SpriteBatch.Begin(SpriteSortMode.Deferred,BlendState.AlphaBlend, null, null, null, null, matrix);
            this.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// Target is a PropertyInfo, a Delegate or a plain object, and Update branches on which one it
    /// is.
    /// </summary>
    public class DebugOverlayWatcher
    {
        public DebugOverlayWatcher(string name, object prop)
        {
            this.Name = name;
            this.Target = prop;
        }

        public DebugOverlayWatcher(string name, object target, string propName)
        {
            this.Name = name;
            this.Target = target.GetType().GetProperty(propName);
            this.PropertyOwner = target;
        }

        public string Name { get; set; }

        public object Target { get; set; }

        /// <summary>
        /// The instance the reflected property is read from; it stays null for the two-argument
        /// constructor.
        /// </summary>
        public object PropertyOwner { get; set; }

        public string Value { get; private set; }

        public bool IsError { get; set; }

        /// <summary>
        /// A null result from the property or delegate fails at ToString and is reported like any
        /// other exception.
        /// </summary>
        public void Update()
        {
            try
            {
                var prop = this.Target as System.Reflection.PropertyInfo;
                if (prop != null)
                {
                    var val = prop.GetValue(this.PropertyOwner);
                    this.Value = val.ToString();
                    this.IsError = false;
                }
                else
                {
                    if (this.Target is Delegate)
                    {
                        var val = (this.Target as Delegate).DynamicInvoke();
                        this.Value = val.ToString();
                        this.IsError = false;
                    }
                    else
                    {
                        this.Value = this.Target.ToString();
                        this.IsError = false;
                    }
                }
            }
            catch (Exception)
            {
                // A failure replaces the earlier text, so a stale value is never shown as current.
                this.IsError = true;
                this.Value = "{{error}}";
            }
        }
    }
}
