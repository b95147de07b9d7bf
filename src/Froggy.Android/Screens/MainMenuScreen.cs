/*
 * Builds the game's main menu: a localized logo, three bubble-animated buttons (start, puzzle,
 * settings) and a flat light-green backdrop. LoadContent creates the entities and starts a
 * six-second countdown, and Update uses that countdown's elapsed time to pop the buttons in one
 * after another. Each button's click handler follows the same sequence: play the pop sound, replay
 * the button's bubble animation, then ask the screen manager's main menu to transition to the
 * target screen. Sounds come from the MenuScreen base class, so base.LoadContent must run before
 * the buttons are built.
 */
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Localization;
using Froggy.Android.Screens.GUI;
using Froggy.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonoGame.Extended;
using MonoGame.Extended.Screens;
using MonoGame.Extended.Shapes;
using MonoGame.Extended.TextureAtlases;
using MonoGame.Extended.Timers;
using static Microsoft.Xna.Framework.MathHelper;

namespace Froggy.Android.Screens
{
	internal class MainMenuScreen : MenuScreen
	{
		private readonly FroggyGame _game;
		public CountdownTimer StartTimer { get; set; }
		public MenuButton SettingsButton { get; set; }
		public MenuButton StartButton { get; private set; }
		public MenuButton PuzzleGameButton { get; private set; }
		public Entity Logo { get; private set; }
		
		public MainMenuScreen(FroggyGame game) : base(game)
		{
			_game = game;
			
		}
		
		public override void LoadContent()
		{
			// Must come first: it loads ButtonSound and FadeInSound, which the button factories
			// below capture.
			base.LoadContent();
			
			BackgroundImage = _game.Content.Load<Texture2D>("Menu/mm");
			InitLogo();
			InitStartButton();
			InitSettingsButton();
			InitPuzzleButton();

			// Drives the staggered entrance in Update. The thresholds there are 1200 and 1700 ms,
			// well inside these six seconds.
			StartTimer = new CountdownTimer(6.0d);
			StartTimer.Start();
		}

		private void InitPuzzleButton()
		{
			PuzzleGameButton = MenuButton.Create(this, EntityComponentSystem.CreateEntity("PuzzleGameButton"),
				() =>
				{
					// Volume is 80% of the user's sound level, with pitch 0.6 and centre pan. All
					// three menu buttons use the same call.
					ButtonSound.Play(FroggyGame.UserData.GetSoundLevel() * 0.8f, 0.6f, 0f);
					PuzzleGameButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
					ScreenManager.FindScreen<MainMenuScreen>().ShowWithTransition<PuzzlePickerScreen>(true, true);
				}, _game.Content.Load<Texture2D>("Menu/Button-Puzzle"), new Vector2(1180, 500), _game.UserInputComponent,
				new BubbleAnimatorComponent(1, 3.6f, FadeInSound, 0.6f, 0.1f));
		}

		public void InitLogo()
		{
			Logo = EntityComponentSystem.CreateEntity("Logo");
			Logo.AttachComponent(new PositionComponent());
			Logo.AttachComponent(new SpriteComponent(_game.Content.Load<Texture2D>(ResourceHelper.Localize("LogoName"))));
			Logo.GetFirstComponent<PositionComponent>().Position = new Vector2(640, 240);
		}

		public override void Reset()
		{
			// Reset can run before LoadContent has created the logo, hence the null check.
			// Reloading the texture through ResourceHelper.Localize lets a changed localized asset
			// name take effect each time the screen is reset.
			if(Logo != null)
				Logo.GetFirstComponent<SpriteComponent>().TextureRegion = new TextureRegion2D(_game.Content.Load<Texture2D>(ResourceHelper.Localize("LogoName")));
			base.Reset();
		}

		private void InitStartButton()
		{
			StartButton = MenuButton.Create(this, EntityComponentSystem.CreateEntity("StartButton"), () =>
			{
				
				ButtonSound.Play(FroggyGame.UserData.GetSoundLevel() * 0.8f, 0.6f, 0f);
				StartButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
				ScreenManager.FindScreen<MainMenuScreen>().ShowWithTransition<LevelPickerScreen>(true, true);
			}, _game.Content.Load<Texture2D>("Menu/Button-Start"), new Vector2(1150, 700), _game.UserInputComponent,
				new BubbleAnimatorComponent(0.7f, 3.6f, FadeInSound, 0f, 0.1f));
		}

		
		private void InitSettingsButton()
		{
			SettingsButton = MenuButton.Create(this, EntityComponentSystem.CreateEntity("SettingsButton"), () =>
			{
				
				ButtonSound.Play(FroggyGame.UserData.GetSoundLevel() * 0.8f, 0.6f, 0f);
				SettingsButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
				ScreenManager.FindScreen<MainMenuScreen>().ShowWithTransition<SettingsScreen>(true, true);
			}, _game.Content.Load<Texture2D>("Menu/Button-Settings"), new Vector2(70, 730), _game.UserInputComponent,
				new BubbleAnimatorComponent(1, 3.6f, FadeInSound, 0.6f, 0.1f));
		}

		public override void Update(GameTime gameTime)
		{
			StartTimer.Update(gameTime);
			// While the countdown is past 1200 ms, the start button's bubble animation is replayed
			// whenever its X-scale tween is idle.
			if (StartTimer.CurrentTime.TotalMilliseconds > 1200 && !StartButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().TweenerScaleX.Running)
			{
				StartButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
			}

			// Past 1700 ms the remaining two buttons animate together, and the countdown is
			// stopped so this entrance sequence ends.
			if (StartTimer.CurrentTime.TotalMilliseconds > 1700 && !SettingsButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().TweenerScaleX.Running)
			{
				SettingsButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
				PuzzleGameButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
				StartTimer.Stop();
			}

			base.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			// The scale matrix maps the virtual screen coordinates used by the buttons (for
			// example 1150, 700) onto the real viewport.
			_game.MainSpriteBatch.Begin(transformMatrix: _game.CameraComponent.ViewportAdapter.GetScaleMatrix(), sortMode: SpriteSortMode.Deferred);
			_game.MainSpriteBatch.FillRectangle(_game.CameraComponent.ViewportAdapter.BoundingRectangle, Color.FromNonPremultiplied(179, 213, 150, 255));
			_game.MainSpriteBatch.End();

			// The backdrop is drawn in its own batch before base.Draw, so everything the base
			// draws appears on top of it.
			base.Draw(gameTime);
		}
	}
}
