/*
 * Builds the single "solution" entity, replacing an existing one. It shows a result picture with
 * two ray layers, a flash overlay, hidden star particles, a bubble pop with its sound, and a
 * 2-second flash tied to the InGameScreen.
 */
using System.Collections.Generic;
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Froggy.Android.Entities.Factories
{
	public static class SolutionFactory
	{
		public static Entity Create(EntityComponentSystem ecs, Texture2D texture, Texture2D flash, Texture2D[] starsTextures, Texture2D rays, SoundEffect effectSound, Vector2 position, Vector2 raysOffset)
		{
			var entity = ecs.Entities.GetEntityByName("solution");
			if (entity != null)
				ecs.Entities.Remove(entity);
			entity = ecs.CreateEntity("solution");
			entity.AttachComponent(new ParticleComponent(starsTextures, 50, null) { IsVisible = false });
			entity.AttachComponent(new SpriteComponent(rays) { Tag = "Rays", Offset = raysOffset });
			// The second ray layer is a blue copy at alpha 0.3 and scale 1.5.
			entity.AttachComponent(new SpriteComponent(rays) { Tag = "Rays2", Color = Color.Blue, Alpha = 0.3f, Scale = new Vector2(1.5f), Offset = raysOffset});
			entity.AttachComponent(new SpriteComponent(texture) { Tag = "Solution" });
			// FlashAnimatorComponent finds this sprite by its "Flash" tag.
			entity.AttachComponent(new SpriteComponent(flash) { Tag = "Flash"});
			entity.AttachComponent(new PositionComponent() { Position = position});
			entity.AttachComponent(new BubbleAnimatorComponent(1, 5, effectSound, 0, 0.8f));
			entity.AttachComponent(new FlashAnimatorComponent(2, ecs.Screen.FindScreen<InGameScreen>()));
			return entity;
		}
	}
}
