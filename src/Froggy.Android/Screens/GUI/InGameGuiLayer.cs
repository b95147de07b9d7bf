/*
 * Holds the in-game screen's two overlay buttons: back to menu and help. Init creates them, so it
 * must run before Visible, SetHelpButtonVisible or Reset, because all three dereference the
 * buttons. Visible shows or hides both buttons together, while Reset shows the layer and then
 * hides only the help button when the hints setting is NoHelp.
 */
namespace Froggy.Android.Screens.GUI
{
    using System;

    using Entities.Components;
    using Entities.Factories;

    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    public class InGameGuiLayer 
    {
        private FroggyGame _game;

        private InGameScreen _screen;

        public Entities.Entity BackToMenuButton { get; private set; }

        public Entities.Entity HelpButton { get; private set; }

        private bool _visible = true;

        public InGameGuiLayer(FroggyGame game, InGameScreen screen)
        {
            _game = game;
            _screen = screen;
        }

        public void Init()
        {
            BackToMenuButton = GuiFactory.CreateButton(_screen.EntityComponentSystem, "BackToMenuButton", _game.Content.Load<Texture2D>("Menu/back"), new Microsoft.Xna.Framework.Vector2(65, 65), () =>
            {
                // Fades out to the level picker, which is reset before it is shown.
                _screen.ShowWithTransition<LevelPickerScreen>();
            });

            // A HoldTime of 700 is set on both listeners so that mouse and touch behave alike on
            // the back button.
            BackToMenuButton.GetFirstComponent<MouseListenerComponent>().HoldTime = 700;
            BackToMenuButton.GetFirstComponent<TouchListenerComponent>().HoldTime = 700;

            FxFactory.AddBubbleClickAnimation(BackToMenuButton);
            FxFactory.AddOnClickSound(BackToMenuButton, _game.Content.Load<SoundEffect>("Sound/bloob"), 0.2f, 0.6f);

            HelpButton = GuiFactory.CreateButton(_screen.EntityComponentSystem, "HelpButton", _game.Content.Load<Texture2D>("Menu/help"), new Microsoft.Xna.Framework.Vector2(640, 65), () =>
            {
                _screen.ShowHelpTip();
            });

            FxFactory.AddBubbleClickAnimation(HelpButton);
        }

        /// <summary>
        /// Hiding the sprite alone would still leave the button clickable, so both listeners are
        /// disabled along with it.
        /// </summary>
        public void SetHelpButtonVisible(bool value)
        {
            HelpButton.GetFirstComponent<SpriteComponent>().IsVisible = value;
            HelpButton.GetFirstComponent<MouseListenerComponent>().IsEnabled = value;
            HelpButton.GetFirstComponent<TouchListenerComponent>().IsEnabled = value;
        }

        /// <summary>
        /// VisibleChanged is raised before the buttons are updated, so handlers still see the old
        /// button states.
        /// </summary>
        public bool Visible { get { return _visible; }
            set
            {
                _visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);

                BackToMenuButton.GetFirstComponent<SpriteComponent>().IsVisible = value;
                BackToMenuButton.GetFirstComponent<MouseListenerComponent>().IsEnabled = value;
                BackToMenuButton.GetFirstComponent<TouchListenerComponent>().IsEnabled = value;

                HelpButton.GetFirstComponent<SpriteComponent>().IsVisible = value;
                HelpButton.GetFirstComponent<MouseListenerComponent>().IsEnabled = value;
                HelpButton.GetFirstComponent<TouchListenerComponent>().IsEnabled = value;
            }
        }

        public event EventHandler<EventArgs> DrawOrderChanged;

        public event EventHandler<EventArgs> VisibleChanged;

        public void Reset()
        {
            // The order matters here: Visible = true turns the help button back on first, and the
            // hints check may then turn it off again.
            Visible = true;
            SetHelpButtonVisible(_game.UserDataManager.GetHintsSetting() != Managers.Hints.NoHelp);
        }
    }
}
