/*
 * Plays one rotation-puzzle round over a dimmed backdrop. InitPuzzleCard builds a PuzzleCard with
 * the full picture at its thumbnail position, rotation and scale. Update then animates it from
 * there to the centre using a two-second timer: the dim fades in and the card moves and
 * straightens over 500 ms, then grows to full size by 700 ms. At 700 ms the whole picture is
 * swapped for shuffled tiles, whose bevels fade in between 800 and 1000 ms. While the win timer
 * runs, fireworks fire at the card, and the back button returns to the puzzle picker and clears
 * the tiles. LoadContent must run before Reset, and InitPuzzleCard before the first visible
 * Update.
 */
using System;
using System.IO;
using System.Linq;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Particles.Modifiers;
using MonoGame.Extended.Particles.Modifiers.Interpolators;
using MonoGame.Extended.Particles.Profiles;
using MonoGame.Extended.Shapes;
using MonoGame.Extended.Timers;

namespace Froggy.Android.Screens
{
	public class PuzzleGame : MenuScreen
	{
		public SoundEffect RotateSoundEffect;
		public SoundEffect WinSoundEffect;
		private Texture2D _bevelTexture;
		private bool _startShuffle = false;
		public GameTimer Timer = new CountdownTimer(2.0d);
		public GameTimer WinTimer = new CountdownTimer(4.0d);
		public float BackgroundAlphaProgress { get; set; }
		public MenuButton BackButton { get; set; }
		public PuzzleCard Card {get; set;}
		public Vector2 InitCardPosition { get; set; }
		public Entity Fireworks;

		public float InitCardRotation { get; set; }
        
		public PuzzleGame(FroggyGame game) : base(game)
		{
		}

		public override void Reset()
		{
			// Fresh timers restart the intro animation on every reset. The win timer is stopped so
			// it starts only when the puzzle is solved.
			Timer = new CountdownTimer(2.0d);
			WinTimer = new CountdownTimer(4.0d);
			WinTimer.Stop();
			BackButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
			// Cleared so that the next intro swaps in the tiles and shuffles them again.
			_startShuffle = false;
			Fireworks.GetFirstComponent<ParticleComponent>().IsVisible = false;
		}

		public override void Update(GameTime gameTime)
		{
			if (!IsVisible)
				return;
			
			Timer.Update(gameTime);
			WinTimer.Update(gameTime);
			// The dim and the movement ramp over the first 500 ms. Example: at 250 ms progress is
			// 0.5, and SmoothStep eases it.
			var progress = (float)Math.Min(500, Timer.CurrentTime.TotalMilliseconds) / 500;
			// Stays 0 up to 800 ms, then ramps to 1 at 1000 ms. Example: at 900 ms this gives
			// min(200, 900 − 800) / 200 = 0.5.
			var partsProgress = (float)Math.Min(200, Math.Max(800, Timer.CurrentTime.TotalMilliseconds) - 800) / 200;
			BackgroundAlphaProgress = MathHelper.SmoothStep(0, 1, progress);
			Card.FullCard.GetFirstComponent<PositionComponent>().Position = Vector2.SmoothStep(InitCardPosition, new Vector2(640, 400), progress);
			Card.FullCard.GetFirstComponent<SpriteComponent>().Rotation =
				MathHelper.SmoothStep(InitCardRotation, 0, progress);
			Card.FullCard.GetFirstComponent<SpriteComponent>().Scale = new Vector2(MathHelper.SmoothStep(PuzzleLevelGrid.ThumbnailScale, Card.Scale, ((float)Math.Min(700, Timer.CurrentTime.TotalMilliseconds) / 700)));

			var isFullCardVisible = Timer.CurrentTime.TotalMilliseconds <= 700;
			Card.FullCard.GetFirstComponent<SpriteComponent>().IsVisible = isFullCardVisible;
			// The flag makes the swap to tiles happen exactly once per round, on the first frame
			// past 700 ms.
			if (!isFullCardVisible && !_startShuffle)
			{
				_startShuffle = true;
				Card.FullCard.GetFirstComponent<SpriteComponent>().RevalBoundings();
				// Tiles are laid out from the top-left of the full card's bounding box, after
				// refreshing those bounds at the final scale.
				Card.Position = Card.FullCard.GetFirstComponent<SpriteComponent>().BoundingBox.Location;
				Card.ShowParts();
				Card.Shuffle();
			}

			// Bevels are written only while the fade is in progress; before 800 ms they keep the
			// zero alpha set by PuzzleCard.Create.
			if (partsProgress > 0 && partsProgress <= 1)
			{
				foreach (var part in Card.Parts)
				{
					part.GetComponentByTagName("bevel").Alpha = MathHelper.SmoothStep(0, 1, partsProgress);
				}
			}

			if (WinTimer.State == TimerState.Started)
			{
				// The fireworks are triggered on every frame for as long as the win timer is
				// running.
				Fireworks.GetFirstComponent<ParticleComponent>().ParticleEffect.Trigger(Card.FullCard.Position);
			}
			base.Update(gameTime);
		}

		public override void LoadContent()
		{
			base.LoadContent();
			RotateSoundEffect = Game.Content.Load<SoundEffect>("Sound/rotate");
			WinSoundEffect = Game.Content.Load<SoundEffect>("Sound/win");
			BackButton = MenuButton.Create(this, EntityComponentSystem.CreateEntity("BackButton"), () =>
				{
					ButtonSound.Play(FroggyGame.UserData.GetSoundLevel() * 0.8f, 0.6f, 0f);
					BackButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
					// Returning re-enables input on the picker and shows its level grid again. The
					// tiles are then removed from the ECS.
					ScreenManager.FindScreen<PuzzlePickerScreen>().EnableUserInput = true;
					ScreenManager.FindScreen<PuzzleGame>().Hide();
					ScreenManager.FindScreen<PuzzlePickerScreen>().PuzzleLevelGrid.ShowAll();
					Card.ClearParts();
				}, Game.Content.Load<Texture2D>("Menu/back"), new Vector2(70, 400), Game.UserInputComponent,
				new BubbleAnimatorComponent(1, 3.6f, null, 0.6f, 0.1f));
			_bevelTexture = Game.Content.Load<Texture2D>("Puzzles/bevel");

			// Define the fireworks effect
			Fireworks = EntityComponentSystem.CreateEntity("fireworks");
			// Star particles are emitted with count 80 from an 800 × 1068 box profile and stay
			// hidden until a win makes them visible.
			var emitter = new ParticleComponent(
				new[]
				{
					Game.Content.Load<Texture2D>("Sprites/star"),
					Game.Content.Load<Texture2D>("Sprites/star2"),
					Game.Content.Load<Texture2D>("Sprites/star3"),
				}, 80, new BoxProfile() { Width = 800, Height = 1068})
			{ IsVisible = false };
			Fireworks.AttachComponent(emitter);
		}

		public override void Draw(GameTime gameTime)
		{
			Game.MainSpriteBatch.Begin(sortMode: SpriteSortMode.Deferred,
				transformMatrix: Game.CameraComponent.ViewportAdapter.GetScaleMatrix());
			Game.MainSpriteBatch.FillRectangle(Game.CameraComponent.ViewportAdapter.BoundingRectangle,
				Color.FromNonPremultiplied(0, 0, 0, (int)(BackgroundAlphaProgress * 150)));
			Game.MainSpriteBatch.End();
			base.Draw(gameTime);
		}

		public void InitPuzzleCard(Texture2D texture, Point difficult, Vector2 position, float rotation)
		{
			Card = PuzzleCard.Create(EntityComponentSystem, texture, _bevelTexture, difficult);
			InitCardPosition = position;
			InitCardRotation = rotation;
			Card.FullCard.GetFirstComponent<PositionComponent>().Position = position;
			// The card starts at thumbnail scale so that Update can grow it smoothly from the size
			// shown in the picker grid.
			Card.FullCard.GetFirstComponent<SpriteComponent>().Scale = new Vector2(PuzzleLevelGrid.ThumbnailScale);
			Card.FullCard.GetFirstComponent<SpriteComponent>().Rotation = rotation;
		}
	}
}
