/*
 * Holds pointer state and a click action for an interactive entity. Its public hover, click and
 * hold flags are not updated by this class, and other components such as HoverFadeComponent read
 * them. RunAction raises Clicked and then calls the stored Action.
 */
using System;

using MonoGame.Extended.Screens;

namespace Froggy.Android.Entities.Components
{
    public class MouseListenerComponent : BaseEntityComponent
    {
        public readonly Screen Screen;

        [DependentComponent(IncludeProperties = true)]
        public SpriteComponent SpriteComponent { get; set; }

        public bool IsEnabled { get; set; } = true;


        public event EventHandler Clicked;

        [ComponentProperty]
        public int HoldTime { get; set; }

        public int Holded { get; set; }

        [ComponentProperty]
        public bool IsHover { get; set; }

        [ComponentProperty]
        public bool WasHovered { get; set; }

        [ComponentProperty]
        public bool IsClicked { get; set; }

        [ComponentProperty]
        public bool WasClicked { get; set; }

        [ComponentProperty]
        public Action Action { get; set; }

        [ComponentProperty]
        public bool RequestRunAction { get; set; }

        public MouseListenerComponent(Action action, Screen screen)
        {
            Screen = screen;
            Action = action;
        }

        public void RunAction()
        {
            // Clicked subscribers run before Action. Action is called without a null check, so
            // RunAction needs a non-null action.
            Clicked?.Invoke(this, EventArgs.Empty);
            Action();
        }
    }
}
