/*
 * Polls mouse and touch once per update while the game is active, and keeps the previous frame's
 * states so callers can compare the two frames. Mouse coordinates are passed through the camera's
 * ViewportAdapter.PointToScreen, while touch states are stored as read. Initialize also adds an
 * InputListenerComponent with a TouchListener to the game's component list.
 */
using MonoGame.Extended.InputListeners;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Froggy.Android.Components
{
    public class UserInputComponent : EngineComponent
    {
        private readonly FroggyGame _game;
        private TouchListener _touchListener;

        public MouseState MouseState { get; set; }

        public MouseState PrevMouseState { get; set; }

        public TouchEventArgs LastTouchEventArgs { get; set; }

        public UserInputComponent(FroggyGame game) : base(game)
        {
            _game = game;
        }

        public override void Update(GameTime gameTime)
        {
            // While inactive, both current and previous states stay frozen at the last active
            // frame.
            if (!Game.IsActive)
                return;

            // Previous states are copied before polling, so PrevMouseState holds the position
            // already remapped in the last update.
            PrevMouseState = MouseState;
            PrevTouchState = TouchState;
            MouseState = Mouse.GetState();
            TouchState= TouchPanel.GetState();
            var mouse = _game.CameraComponent.ViewportAdapter.PointToScreen(MouseState.Position);

            // Rebuilds the state with the remapped position and keeps the wheel and every button
            // from the raw poll.
            MouseState = new MouseState(
                mouse.X, mouse.Y,
                MouseState.ScrollWheelValue,
                MouseState.LeftButton,
                MouseState.MiddleButton,
                MouseState.RightButton,
                MouseState.XButton1,
                MouseState.XButton2);
        }

        public TouchCollection PrevTouchState { get; set; }
        public TouchCollection TouchState { get; set; }

        public override void Initialize()
        {
            _touchListener = new TouchListener();
            Game.Components.Add(new InputListenerComponent(_game, new InputListener[] {_touchListener}));
            base.Initialize();
        }
    }
}
