/*
 * Cuts a picture into a grid of rotatable tile entities for the rotation puzzle and detects when
 * it is solved. Create slices the texture into per-tile textures and registers the tiles and a
 * whole-picture "FullCard" entity with the ECS, replacing any entities left from a previous card.
 * Each tile gets a bevel overlay, input listeners that rotate it by one step, and a callback that
 * checks whether every tile is correct. The owning screen is expected to be a PuzzleGame: it sets
 * Position, then calls ShowParts and Shuffle, and calls ClearParts when leaving. Once cleared,
 * Parts is null and the card must not be used again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Froggy.Android.Screens
{
	public class PuzzleCard
	{
		private Vector2 _position;
		private System.Action _clearAction;
		public Entity FullCard { get; private set; }
		public Entity[,] Parts { get; private set; }
		/// <summary>
		/// Shared by every card. It randomizes the shuffle rotations and the pitch of the rotate
		/// sound.
		/// </summary>
		private static FastRandom _rnd = new FastRandom(new Random().Next());

		public Vector2 Position
		{
			get { return _position; }
			set
			{
				// Parts is indexed [column, row]: dimension 0 comes from difficult.X and dimension
				// 1 from difficult.Y.
				for (var y = 0; y < Parts.GetLength(0); y++)
				{
					for (var x = 0; x < Parts.GetLength(1); x++)
					{
						var part = Parts[y, x];
						var sprite = part.GetFirstComponent<SpriteComponent>();
						sprite.OriginNormalized = new Vector2(0.5f);
						sprite.Layer = Layer.Middle;
						part.GetComponentByTagName("bevel").Layer = Layer.Foreground;
						// Tile [y, x] is placed at (y × scaled tile width, x × scaled tile height)
						// plus a fixed offset plus the new card position, so tiles sit edge to
						// edge at the card's Scale.
						part.GetFirstComponent<PositionComponent>().Position = new Vector2(y * (sprite.TextureRegion.Width * Scale) + 213.6f, x * (sprite.TextureRegion.Height * Scale) + 185) + value;
						sprite.RevalBoundings();
					}
				}
				_position = value;
			}
		}

		public float Scale { get; set; } = 0.8f;

		private PuzzleCard(Point difficult)
		{
			// The first dimension is the column count (difficult.X) and the second is the row
			// count (difficult.Y).
			Parts = new Entity[difficult.X, difficult.Y];
		}
		public static PuzzleCard Create(EntityComponentSystem ecs, Texture2D texture,Texture2D bevel, Point difficult)
		{
			var card = new PuzzleCard(difficult);
			
			card.FullCard = ecs.Entities.GetEntityByName("FullCard");
			// Entity names must be unique within the ECS, so any FullCard left from a previous
			// puzzle is removed before a new one is created.
			if (card.FullCard != null)
				ecs.Entities.Remove(card.FullCard);
			card.FullCard = ecs.CreateEntity("FullCard");
			card.FullCard.AttachComponent(new PositionComponent());
			card.FullCard.AttachComponent(new SpriteComponent(texture){OriginNormalized = new Vector2(0.5f)});
			for (var y = 0; y < difficult.X; y++)
			{
				for (var x = 0; x < difficult.Y; x++)
				{
					// Five-column puzzles trim 34 pixels of margin on each side. Example with a
					// texture 1000 wide: prevW = round(68/5) = 14, realW = round(1000/5) − 14 =
					// 186, and columns start at 34 + y × 186, covering 34 to 964. With other
					// column counts gap and prevW are both 0.
					var gap = difficult.X == 5 ? 34 : 0;
					var prevW = (int)Math.Round((float)(gap * 2) / difficult.X);
					var realW = (int) Math.Round((float) texture.Width / difficult.X) - prevW;
					// Row tops use integer division while heights round up. Example with height
					// 1000 and 3 rows: tops at 0, 333 and 666, each 334 tall, so the last row
					// reaches 1000.
					var r = new Rectangle(gap + y * realW, x * (texture.Height / difficult.Y), realW, (int)Math.Ceiling((double) texture.Height / difficult.Y));

					var frag = new Texture2D(texture.GraphicsDevice, r.Width, r.Height);
					var data = new Color[r.Width * r.Height];

					// Copies just this rectangle's pixels out of the source texture into the
					// tile's own texture.
					texture.GetData(0, r, data, 0, data.Length);

					frag.SetData(data);
					var entityName = $"CardPart_{y}:{x}";
					var part = ecs.Entities.GetEntityByName(entityName);
					if (part != null)
						ecs.Entities.Remove(part);
					var entity = ecs.CreateEntity(entityName);
					card.Parts[y, x] = entity;
					entity.AttachComponent(new PositionComponent{Position = new Vector2(y * frag.Width, x * frag.Height) * new Vector2(card.Scale)});
					// Tiles start fully transparent; ShowParts makes them visible once the
					// full-card animation ends.
					entity.AttachComponent(new SpriteComponent(frag)
					{
						Layer = Layer.Middle,
						Alpha = 0f,
						Scale = new Vector2(card.Scale),
						OriginNormalized = new Vector2(0.5f)
					});

					var bevelSprite = new SpriteComponent(bevel)
					{
						Alpha = 0,
						Tag = "bevel",
						OriginNormalized = new Vector2(0.5f),
						Scale = difficult.X == 4 ? new Vector2(card.Scale) : new Vector2(card.Scale) * new Vector2(0.7490637f),
						Layer = Layer.Foreground
					};
					entity.AttachComponent(bevelSprite);
					bevelSprite.RevalBoundings();

					// Every tile shares the same solved check, which reads the whole Parts grid
					// and the ECS screen.
					var puzzlePartComponent = new PuzzlePartComponent(() => CheckRight(card.Parts, ecs.Screen));
					entity.AttachComponent(puzzlePartComponent);
					System.Action rotate = () =>
					{
						var rotated = puzzlePartComponent.Rotate(1);
						// The rotate sound plays only when Rotate(1) reports a turn. Pitch varies
						// randomly within ±0.2, and the sound is read from the screen cast to
						// PuzzleGame.
						if (rotated)
						{
							(ecs.Screen as PuzzleGame).RotateSoundEffect.Play(0.7f,  _rnd.NextSingle(-0.2f, 0.2f), 0f);
						}
					};

					// Mouse and touch input both start disabled, so tiles cannot be turned before
					// ShowParts.
					entity.AttachComponent(new MouseListenerComponent(rotate, ecs.Screen){IsEnabled = false});
					entity.AttachComponent(new TouchListenerComponent(rotate, ecs.Screen) { IsEnabled = false });

					entity.AttachComponent(new TextStringComponent()
					{
						Alignment = TextAlignment.Center,
						Color = Color.White
					});

					entity.GetFirstComponent<SpriteComponent>().RevalBoundings();
				}
			}

			card._clearAction = () =>
			{
				foreach (var part in card.Parts)
				{
					ecs.Entities.Remove(part);
				}
				// After clearing, Parts is null, so Position, ShowParts and Shuffle would fail on
				// this card.
				card.Parts = null;
			};

			return card;
		}

		private static void CheckRight(Entity[,] parts, ExtendedScreen ecsScreen)
		{
			// A win needs every tile's IsRight to be true. The screen must be a PuzzleGame, since
			// its win timer, sound, fireworks and card are used.
			if (parts.Cast<Entity>().All(x => x.GetFirstComponent<PuzzlePartComponent>().IsRight))
			{
				var puzzleGame = ecsScreen as PuzzleGame;
				puzzleGame.WinTimer.Start();
				puzzleGame.WinSoundEffect.Play(0.8f, 0, 0);

				puzzleGame.Fireworks.GetFirstComponent<ParticleComponent>().IsVisible = true;

				foreach (var part in puzzleGame.Card.Parts)
				{
					// On a win the bevels are hidden and input is turned off, so the solved
					// picture can no longer be changed.
					part.GetComponentByTagName("bevel").Alpha = 0;
					part.GetFirstComponent<MouseListenerComponent>().IsEnabled = false;
					part.GetFirstComponent<TouchListenerComponent>().IsEnabled = false;
				}
			}
		}

		public void ShowParts()
		{
			foreach (var part in Parts)
			{
				part.GetFirstComponent<SpriteComponent>().Alpha = 1;
				part.GetFirstComponent<MouseListenerComponent>().IsEnabled = true;
				part.GetFirstComponent<TouchListenerComponent>().IsEnabled = true;
			}
		}

		public void ClearParts()
		{
			_clearAction.Invoke();
		}


		public void Shuffle()
		{
			foreach (var part in Parts)
			{
				var puzzlePart = part.GetFirstComponent<PuzzlePartComponent>();
				// Each tile gets a random rotation between the bounds −3 and 3 of FastRandom.Next,
				// passed straight to the tile's Rotate.
				puzzlePart.Rotate(_rnd.Next(-3, 3));
			}
		}
	}
}
