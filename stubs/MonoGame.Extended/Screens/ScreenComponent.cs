// Stand-in for MonoGame.Extended (not served here): holds the screens; initializes all, then loads all, then updates and draws the visible ones in registration order.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Screens;

public class ScreenComponent : DrawableGameComponent
{
    private readonly List<Screen> _screens = new List<Screen>();

    public ScreenComponent(Game game) : base(game)
    {
    }

    // The first screen registered is the one shown at start.
    public void Register(Screen screen)
    {
        screen.ScreenManager = this;
        screen.IsVisible = _screens.Count == 0;
        _screens.Add(screen);
    }

    public T FindScreen<T>() where T : Screen => _screens.OfType<T>().FirstOrDefault();

    public override void Initialize()
    {
        foreach (var screen in _screens)
            screen.Initialize();
        base.Initialize();
    }

    protected override void LoadContent()
    {
        foreach (var screen in _screens)
            screen.LoadContent();
    }

    protected override void UnloadContent()
    {
        foreach (var screen in _screens)
            screen.UnloadContent();
    }

    // Indexed loops: a screen may show or hide screens while it updates.
    public override void Update(GameTime gameTime)
    {
        for (var i = 0; i < _screens.Count; i++)
        {
            if (_screens[i].IsVisible)
                _screens[i].Update(gameTime);
        }
    }

    public override void Draw(GameTime gameTime)
    {
        for (var i = 0; i < _screens.Count; i++)
        {
            if (_screens[i].IsVisible)
                _screens[i].Draw(gameTime);
        }
    }
}
