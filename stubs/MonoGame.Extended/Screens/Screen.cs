// Stand-in for MonoGame.Extended (not served here): one screen of the game, registered with a ScreenComponent that updates and draws it while visible.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Screens;

public abstract class Screen
{
    public ScreenComponent ScreenManager { get; internal set; }

    public bool IsVisible { get; set; }

    public bool IsInitialized { get; private set; }

    public T FindScreen<T>() where T : Screen => ScreenManager.FindScreen<T>();

    public void Show() => IsVisible = true;

    public void Hide() => IsVisible = false;

    public virtual void Initialize() => IsInitialized = true;

    public virtual void LoadContent()
    {
    }

    public virtual void UnloadContent()
    {
    }

    public virtual void Update(GameTime gameTime)
    {
    }

    public virtual void Draw(GameTime gameTime)
    {
    }
}
