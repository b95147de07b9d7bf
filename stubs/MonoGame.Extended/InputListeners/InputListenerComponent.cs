// Stand-in for MonoGame.Extended (not served here): a game component that updates its input listeners every frame.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.InputListeners;

public class InputListenerComponent : GameComponent
{
    private readonly InputListener[] _listeners;

    public InputListenerComponent(Game game, InputListener[] listeners) : base(game)
    {
        _listeners = listeners;
    }

    public override void Update(GameTime gameTime)
    {
        foreach (var listener in _listeners)
            listener.Update(gameTime);
    }
}
