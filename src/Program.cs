using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Froggy.Android
{
    /// <summary>
    /// Desktop start: plays the part Android's host plays for FroggyGameActivity, which creates FroggyGame and runs it
    /// filling the screen (here a borderless window the size of the screen, which needs no window manager).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            using (var game = new FroggyGame())
            {
                var graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
                var display = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
                graphics.PreferredBackBufferWidth = display.Width;
                graphics.PreferredBackBufferHeight = display.Height;
                graphics.IsFullScreen = false;
                game.Window.IsBorderless = true;
                game.Run();
            }
        }
    }
}
