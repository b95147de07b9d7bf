/*
 * Builds a fly entity named by its id, replacing any entity already under that name. It gets a
 * Spriter-animated body, a red blink, a wrong-answer sound and fly-away movement, plus mouse and
 * touch listeners that both pass the entity to the caller's catch action.
 */
using System;
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using MonoGame.Extended;
using MonoGame.Extended.Shapes;
using SpriterDotNet;
using SpriterDotNet.MonoGame;
using SpriterDotNet.MonoGame.Content;
using SpriterDotNet.Providers;

namespace Froggy.Android.Entities.Factories
{
	public static class FlyFactory
	{
		public static Entity CreateFly(this EntityComponentSystem ecs, int id, Action<Entity> catchAction)
		{
			var entity = ecs.Entities.GetEntityByName("Fly" + id);
			if (entity != null)
				ecs.Entities.Remove(entity);
			entity = ecs.CreateEntity("Fly" + id);
			entity.AttachComponent(new PositionComponent());

			var template = new DefaultProviderFactory<ISprite, SoundEffect>(new Config(), initialize: true);
			var loader = new SpriterContentLoader(ecs.Engine.Content, "Sprites/Fly/Fly");
			loader.Fill(template);
			var stack = new System.Collections.Generic.Stack<SpriteDrawInfo>();
			var spriterEntity = loader.Spriter.Entities[0];
			var animator = new MonoGameAnimator(spriterEntity, template, stack) { Scale = new Vector2(1f, 1f) };
			// Seeding with id + 1 gives each fly its own fixed sequence of random draws.
			FastRandom rnd = new FastRandom(id + 1);
			animator.AnimationFinished += s =>
			{
				// A finished animation plays Blink when the draw equals 5; otherwise any finished
				// animation other than Idle goes back to Idle.
				if (rnd.Next(5) == 5)
				{
					animator.Play("Blink");
				}else if (s != "Idle")
					animator.Play("Idle");
			};
			animator.Play("Idle");
			entity.AttachComponent(new SpriterComponent(animator)
			{
				Hitbox = new RectangleF(0, 0, 45, 45)
			});
			entity.AttachComponent(new ColorBlinkAnimatorComponent(Color.FromNonPremultiplied(255, 0, 0, 255)));
			entity.AttachComponent(new SoundComponent(ecs.Engine.Content.Load<SoundEffect>("Sound/wrong"), 0.5f));
			entity.AttachComponent(new FlyAwayComponent { Speed = 1f});
			// Mouse and touch both report the same entity, so one catch action serves either
			// input.
			entity.AttachComponent(new MouseListenerComponent(() => { catchAction.Invoke(entity); }, ecs.Screen));
			entity.AttachComponent(new TouchListenerComponent(() => { catchAction.Invoke(entity); }, ecs.Screen));

			return entity;
		}
	}
}
