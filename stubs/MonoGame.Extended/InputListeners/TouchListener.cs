// Stand-in for MonoGame.Extended (not served here): the touch listener; nothing here subscribes to touch events, so it leaves TouchPanel to the game (reading it would age the touch states the game reads itself).
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.InputListeners;

public class TouchListener : InputListener
{
    internal override void Update(GameTime gameTime)
    {
    }
}
