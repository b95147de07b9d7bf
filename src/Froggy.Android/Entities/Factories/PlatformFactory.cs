/*
 * Creates the platform entities the frog jumps between. Each call to Place takes the next number
 * from a shared static counter, names the entity "jp_" plus that number, and replaces any entity
 * already under that name. It then attaches sprite, caption, animation, sound, listener and trace
 * components before applying the jump point's position and caption. Initialize must run first so
 * that PlatformTextures is loaded, and ReinitIds restarts the numbering.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Froggy.Android.Entities.Components;
using Froggy.Common;
using Microsoft.Xna.Framework.Audio;
using MonoGame.Extended;
using MonoGame.Extended.BitmapFonts;

namespace Froggy.Android.Entities.Factories
{
	public static class PlatformFactory
	{
		private static int _id = 0;
		private static FastRandom _rnd = new FastRandom((new Random()).Next());
		public static Texture2D[] PlatformTextures { get; private set; }

		public static void Initialize(ContentManager content)
		{
			PlatformTextures = new []
			{
				content.Load<Texture2D>("Sprites/platform"),
				content.Load<Texture2D>("Sprites/platform-alt"),
			};
		}

		public static void ReinitIds()
		{
			_id = 0;
		}

		public static Entity Place(JumpPoint jumpPoint, EntityComponentSystem ecs, Func<Entity, EntityComponentSystem, Action> action) {
			// Incrementing first makes the first platform after ReinitIds jp_1.
			_id++;

			var entity = ecs.Entities.GetEntityByName("jp_" + _id);
			if (entity != null)
				ecs.Entities.Remove(entity);
			entity = ecs.CreateEntity("jp_" + _id);
			var positionComponent = new PositionComponent();
            var textStringComponent = new TextStringComponent { Color = Color.White, Text = "" };
            // OriginNormalized (0.5, 0) anchors the texture at its top centre on the position.
            var spriteComponent = new SpriteComponent(PlatformTextures[_rnd.Next(0, 1)])
		    {
		        OriginNormalized = new Vector2(0.5f, 0)
		    };

			entity.AttachComponent(positionComponent);
		    entity.AttachComponent(spriteComponent);
            entity.AttachComponent(textStringComponent);
			entity.AttachComponent(new BounceAnimatorComponent());
			// The disappear animation runs 0.8 s and hides both the sprite and the caption.
			entity.AttachComponent(new DisappearAnimatorComponent(0.8f, new [] { typeof(SpriteComponent), typeof(TextStringComponent) }));
			entity.AttachComponent(new ColorBlinkAnimatorComponent(Color.FromNonPremultiplied(255, 0, 0, 255)));
			entity.AttachComponent(new ColorBlinkAnimatorComponent(Color.FromNonPremultiplied(0, 0, 255, 255)));
			entity.AttachComponent(new SoundComponent(ecs.Engine.Content.Load<SoundEffect>("Sound/wrong"),0));
			// The action factory is called once per listener, so mouse and touch each get their
			// own Action instance.
			entity.AttachComponent(new MouseListenerComponent(action.Invoke(entity, ecs), ecs.Screen));
			entity.AttachComponent(new TouchListenerComponent(action.Invoke(entity, ecs), ecs.Screen));
			entity.AttachComponent(new TracePointComponent());

			positionComponent.Position = jumpPoint.Position;

			entity.AttachComponent(new FloatingAnimatorComponent { Enabled = true });

			textStringComponent.Text = jumpPoint.Caption;
            // Boundings are recalculated last, after the texture, position and caption are set.
            spriteComponent.RevalBoundings();
            return entity;
		}
		
	}
}
