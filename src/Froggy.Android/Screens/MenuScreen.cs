/*
 * Base class for the menu screens. It loads the two shared sounds and provides show and hide
 * switching between screens. Show initializes the screen lazily, resets it, makes it visible and
 * raises OnShow. Show<T> shows another screen and optionally resets and hides this one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended.Screens;

namespace Froggy.Android.Screens
{
	public class MenuScreen : Froggy.Android.Screens.GUI.ExtendedScreen
	{
		private readonly FroggyGame _game;
		protected SoundEffect FadeInSound;
		protected SoundEffect ButtonSound;
		private MouseState _previousState;
		public event EventHandler OnShow;

		public MenuScreen(FroggyGame game) : base(game)
		{
			_game = game;
		}

		public override void LoadContent()
		{
			// Loaded before base.LoadContent so that subclasses calling base first can use both
			// sounds immediately.
			ButtonSound = _game.Content.Load<SoundEffect>("Sound/pop");
			FadeInSound = _game.Content.Load<SoundEffect>("Sound/bloob");
			
			base.LoadContent();
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			var state = Mouse.GetState();
			_previousState = state;
		}

		public void Hide()
		{
			IsVisible = false;
		}

		public void Show()
		{
			// Initialization is deferred until the first Show, so a screen that is never shown is
			// never initialized.
			if (!IsInitialized)
			{
				Initialize();
			}

			// Reset runs before the screen becomes visible and before OnShow fires, so listeners
			// see the reset state.
			Reset();
			IsVisible = true;
			OnShow?.Invoke(this, EventArgs.Empty);
		}

		public void Show<T>(bool hideThis) where T : Screen
		{
			var screen = FindScreen<T>();
			screen.Show();
			// The target screen is shown first. This screen is then reset and hidden only when
			// hideThis is true; the parameterless overload always passes true.
			if(hideThis)
				Reset();
			if(hideThis)
				Hide();
		}

		public void Show<T>() where T : Screen
		{
			Show<T>(true);
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
		}
	}
}
