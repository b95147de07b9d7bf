/*
 * Makes a sprite entity tappable. It carries the Action to run, an enable flag, hold counters, a
 * run request flag and the screen it belongs to.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.Screens;
using Froggy.Android.Entities.Systems;

namespace Froggy.Android.Entities.Components
{
    public class TouchListenerComponent:BaseEntityComponent
    {
        public readonly Screen Screen;
        [DependentComponent(IncludeProperties = true)]
        public SpriteComponent SpriteComponent { get; set; }

        public TouchListenerComponent(Action action,Screen screen)
        {
            Screen = screen;
            Action = action;
        }

        public bool IsEnabled { get; set; } = true;

        [ComponentProperty]
        public int HoldTime { get; set; } = 0;
        public int Holded { get; set; } = 0;

        [ComponentProperty]
        public bool IsTapped { get; set; }

        public event EventHandler Tapped;

        [ComponentProperty]
        public Action Action { get; set; }

        [ComponentProperty]
        public bool RequestRunAction { get; set; } = false;

        /// <summary>
        /// Raises Tapped before running Action, and throws if Action is null.
        /// </summary>
        public void RunAction()
        {
            Tapped?.Invoke(this,EventArgs.Empty);
            Action();

        }
    }
}
