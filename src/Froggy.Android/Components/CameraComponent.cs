/*
 * Sets up a 2D camera over a virtual 1280×800 canvas that is boxed into the real window. When the
 * window is resized, the device viewport is reset to the whole client area and the adapter is
 * reset to match. Other components use its ViewportAdapter to remap points and to get the scale
 * matrix for drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.ViewportAdapters;

namespace Froggy.Android.Components
{
    public class CameraComponent: EngineComponent
    {
        public ViewportAdapter ViewportAdapter { get; private set; }
        public Camera2D Camera { get; }

        public CameraComponent(FroggyGame game):base(game)
        {
             
             ViewportAdapter=new  BoxingViewportAdapter(Game.Window, Game.GraphicsDevice, 1280, 800);
            Camera = new Camera2D(ViewportAdapter);
            this.Game.Window.ClientSizeChanged += (s, e) => {
                game.GraphicsDevice.Viewport = new Viewport(0, 0, game.Window.ClientBounds.Width, game.Window.ClientBounds.Height);
                ViewportAdapter.Reset();
            };
        }

        public Vector2 Offset { get; set; }
    }
}
