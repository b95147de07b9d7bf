/*
 * Base for components that draw through the game's shared main SpriteBatch and implement
 * MonoGame's IDrawable. The DrawOrder and Visible setters raise their change events on every
 * assignment, even when the value is unchanged. Visible starts false because of the field default.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Froggy.Android.Components
{
    /// <summary>
    /// общий класс для всех отрисовывающихся компонентов
    /// </summary>
    public abstract class DrawableEngineComponent : EngineComponent, IDrawable
    {
       
        private bool _visible;
        private int _drawOrder;
       

        protected DrawableEngineComponent(FroggyGame game) : base(game)
        {
           
        }

       
        /// <summary>
        /// The batch is owned by the game and shared, so each Draw must pair its own Begin and End
        /// on it.
        /// </summary>
        protected SpriteBatch SpriteBatch => Game.MainSpriteBatch;

        public virtual void Draw(GameTime gameTime)
        {
            
        }

        public int DrawOrder
        {
            get { return _drawOrder; }
            set
            {
                _drawOrder = value;
                DrawOrderChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler<EventArgs> DrawOrderChanged;
        public event EventHandler<EventArgs> VisibleChanged;
    }
}
