using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Froggy.Android
{
    /// <summary>
    /// Desktop start: plays the part Android's host plays for FroggyGameActivity, which creates FroggyGame and runs it
    /// on a back buffer the size of the screen.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            using (var game = new FroggyGame())
            {
                var graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
                graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
                graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
                game.Run();
            }
        }
    }
}
