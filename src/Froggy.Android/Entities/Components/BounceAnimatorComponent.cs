/*
 * Makes an entity hop vertically: Play records the entity's current position and rebuilds the Y
 * tweener, and the static Process, called each frame with all such components, advances each
 * tweener and adds its value to that position as a vertical offset. The offset goes to
 * PositionComponent when a SpriteComponent is present, and to the SpriterComponent when one is
 * attached. Process ends every hop once the tweener's elapsed value passes 0.26.
 */
using Froggy.Android.MathHelp;
using Microsoft.Xna.Framework;
using System;

namespace Froggy.Android.Entities.Components
{
	public class BounceAnimatorComponent : BaseEntityComponent
	{
		[DependentComponent(IncludeProperties = true)]
		public SpriteComponent SpriteComponent { get; protected set; }

		[DependentComponent(IncludeProperties = true)]
		public PositionComponent PositionComponent { get; protected set; }

		public Tweener TweenerScaleY { get; protected set; }

		public bool IsSecondRun { get; protected set; }

		public BounceAnimatorComponent()
		{
			Init(3.5f, -3.5f, 0.4f, Elastic.EaseInOut);
		}

		private void Init(float start, float amount, float seconds, TweeningFunction tweeningFunction)
		{
			TweenerScaleY = new Tweener(start, amount, TimeSpan.FromSeconds(seconds), tweeningFunction);

			TweenerScaleY.Stop();
			TweenerScaleY.Ended += () =>
			{
				TweenerScaleY.Stop();
			};
		}

		public void Play()
		{
			// Spriter-drawn entities are placed through their SpriterComponent, so the base point
			// is read from there when one is attached, otherwise from the entity.
			InitialPosition = Entity.GetFirstComponent<SpriterComponent>() != null ? Entity.GetFirstComponent<SpriterComponent>().Position : Entity.Position;
			Init(6.5f, 0, 2.2f, Elastic.EaseOut);
			TweenerScaleY.Reset();
			TweenerScaleY.Start();
		}

		public Vector2 InitialPosition { get; private set; }

		public static void Process(BounceAnimatorComponent[] components, GameTime gameTime)
		{
			foreach (var comp in components)
			{
				comp.TweenerScaleY.Update(gameTime);
				if (comp.TweenerScaleY.Running)
				{
					// Reset(0) and Stop end the hop early; the offset below is still written this
					// frame from the reset tweener.
					if (comp.TweenerScaleY.elapsed > 0.26f)
					{
						comp.TweenerScaleY.Reset(0);
						comp.TweenerScaleY.Stop();
						comp.TweenerScaleY.Update(gameTime);
					}
					if (comp.SpriteComponent != null)
					{
						comp.PositionComponent.Position = comp.InitialPosition + new Vector2(0, comp.TweenerScaleY.Position);
					}
					var spriter = comp.Entity.GetFirstComponent<SpriterComponent>();
					if (spriter != null)
					{
						spriter.Position = comp.InitialPosition + new Vector2(0, comp.TweenerScaleY.Position);
					}
				}
			}
		}
	}
}
