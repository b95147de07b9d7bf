/*
 * Provides effect helpers: a one-shot landing-dust Spriter animation taken from the frog's sprite
 * file, a pop animation that replays on every click or tap, and a click or tap sound scaled by the
 * user's sound level.
 */
using System;
using System.Collections.Generic;
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using SpriterDotNet;
using SpriterDotNet.MonoGame.Content;
using SpriterDotNet.Providers;
using SpriterDotNet.MonoGame;
using Microsoft.Xna.Framework.Content;

namespace Froggy.Android.Entities.Factories
{
	public static class FxFactory
	{
		public static Entity CreateLandingDust(EntityComponentSystem ecs, SoundEffect landingSound)
		{
			var entity = ecs.CreateEntity("LandingDust");
			entity.AttachComponent(new PositionComponent());
			entity.AttachComponent(new SoundComponent(landingSound, 0));
			var template = new DefaultProviderFactory<ISprite, SoundEffect>(new Config(), initialize: true);
			var loader = new SpriterContentLoader(ecs.Engine.Content, "Sprites/Froggy/Idle/idle");

			loader.Fill(template);
			var stack = new System.Collections.Generic.Stack<SpriteDrawInfo>();

			// The dust is the second Spriter entity in the frog file; it plays Landing once, from
			// its start.
			var animator = new MonoGameAnimator(loader.Spriter.Entities[1], template, stack);
			animator.Play("Landing");
			animator.CurrentAnimation.Looping = false;
			animator.Progress = 0f;

			entity.AttachComponent(new SpriterComponent(animator)
			{
				Offset = new Vector2(0, 19)
			});

			return entity;
		}
		/// <summary>
		/// The entity must already carry a MouseListenerComponent and a TouchListenerComponent, or
		/// the handler lines throw. The first Play runs at once, and later clicks replay from scale
		/// 0.5 because IsSecondRun is then true.
		/// </summary>
		public static void AddBubbleClickAnimation(Entity entity)
		{
			var bubbleAnimatorComponent = new BubbleAnimatorComponent(1f, 2.6f, null, 0.6f, 0.1f);
			entity.AttachComponent(bubbleAnimatorComponent);
			bubbleAnimatorComponent.Play();

			entity.GetFirstComponent<MouseListenerComponent>().Clicked += (o, e) =>
			{
				bubbleAnimatorComponent.Play();
			};

			entity.GetFirstComponent<TouchListenerComponent>().Tapped += (o, e) =>
			{
				bubbleAnimatorComponent.Play();
			};
		}

		public static void AddOnClickSound(Entity entity, SoundEffect soundEffect, float volume = 1, float pitch = 0)
		{
			entity.GetFirstComponent<MouseListenerComponent>().Clicked += (o, e) =>
			{
				// The sound level is read at each click, so a changed setting takes effect on the
				// next click.
				var finalVolume = FroggyGame.UserData.GetSoundLevel() * volume;
				soundEffect.Play(finalVolume, pitch, 0);
			};

			entity.GetFirstComponent<TouchListenerComponent>().Tapped += (o, e) =>
			{
				var finalVolume = FroggyGame.UserData.GetSoundLevel() * volume;
				soundEffect.Play(finalVolume, pitch, 0);
			};
		}
	}
}
