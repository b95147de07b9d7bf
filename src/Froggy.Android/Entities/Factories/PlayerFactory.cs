/*
 * Builds the single "Player" frog entity with movement, fly catching, jump and bounce animation, a
 * Spriter animator at 0.35 scale and a caption. It also wires the animator's finished-animation
 * handler, which drives the idle, blink and chewing states and makes the current platform bounce
 * after a jump starts.
 */
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SpriterDotNet;
using SpriterDotNet.MonoGame.Content;
using SpriterDotNet.Providers;
using System.Collections.Generic;
using SpriterDotNet.MonoGame;
using MonoGame.Extended;


namespace Froggy.Android.Entities.Factories
{
	public static class PlayerFactory
	{
		public static Entity CreatePlayer(EntityComponentSystem entityComponentSystem, SoundEffect jumpSound)
		{
			var entity = entityComponentSystem.CreateEntity("Player");
			entity.AttachComponent(new PositionComponent());

			entity.AttachComponent(new BounceAnimatorComponent());
			entity.AttachComponent(new MoveComponent());
			entity.AttachComponent(new FlyCatchComponent());
			entity.AttachComponent(new JumpAnimatorComponent(jumpSound));

			var playerComponent = new PlayerComponent();
			entity.AttachComponent(playerComponent);

			var template = new DefaultProviderFactory<ISprite, SoundEffect>(new Config(), initialize: true);
			var loader = new SpriterContentLoader(entityComponentSystem.Engine.Content, "Sprites/Froggy/Idle/idle");
			loader.Fill(template);
			var stack = new Stack<SpriteDrawInfo>();
			var spriterEntity = loader.Spriter.Entities[0];
			var animator = new MonoGameAnimator(spriterEntity, template, stack) {Scale = new Vector2(0.35f, 0.35f)};
			FastRandom rnd = new FastRandom(1);
			animator.AnimationFinished += animName =>
			{
				// After JumpStart, the scale is restored and the platform the player stands on
				// bounces, so CurrentPlatform must be set. Since JumpStart is not Chewing, the
				// else branch below then also runs.
				if (animName == "JumpStart")
				{
					animator.Scale = new Vector2(0.35f, 0.35f);
					playerComponent.CurrentPlatform.GetFirstComponent<BounceAnimatorComponent>().Play();
				}
				if (animName == "Chewing")
				{
					playerComponent.ChewingCount++;
					// Idle resumes after the third finished Chewing; the count is not reset here.
					if (playerComponent.ChewingCount >= 3)
					{
						animator.Play("Idle");
					}
				}
				else
				{
					if (rnd.Next(3) == 3)
					{
						animator.Play("Idle_Blink");
					}
					else if (animName != "Idle")
						animator.Play("Idle");
				}
			};
			entity.AttachComponent(new SpriterComponent(animator){Offset = new Vector2(0, 22)});
			entity.AttachComponent(new TextStringComponent { Text = "", Color = Color.White });
			// The caption is placed through the TextStringComponent's own PositionComponent at
			// (200, 200).
			entity.GetFirstComponent<TextStringComponent>().PositionComponent.Position = new Vector2(200, 200);

			return entity;
		}
	}
}
