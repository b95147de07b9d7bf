// Stand-in for MonoGame.Extended (not served here): an input source updated once a frame by an InputListenerComponent.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.InputListeners;

public abstract class InputListener
{
    internal abstract void Update(GameTime gameTime);
}
