/*
 * Tints an entity with a pulsing colour for one second. Blink starts a fresh one-second
 * CountdownTimer, and while it runs, the static Process blends the SpriteComponent and the
 * SpriterComponent animator from white toward Color. The timer's Completed handler then restores
 * white.
 */
using System;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Timers;

namespace Froggy.Android.Entities.Components
{
	public class ColorBlinkAnimatorComponent : BaseEntityComponent
	{
		public Color Color { get; }

		public CountdownTimer Timer { get; private set; }

		public ColorBlinkAnimatorComponent(Color color) 
		{
			Color = color;
			Timer  = new CountdownTimer(1);
			Timer.Stop();
		}

		public void Blink()
		{
			// A new timer on each Blink drops the previous timer and its Completed handler, so a
			// repeated blink restarts the full second.
			Timer = new CountdownTimer(1);
			Timer.Start();

			Timer.Completed += (sender, args) =>
			{
			    var sprite = Entity.GetFirstComponent<SpriteComponent>();
			    if(sprite != null)                                                    
			        sprite.Color = Color.White;		//Обычный спрайт

			    var spriter = Entity.GetFirstComponent<SpriterComponent>();
			    if(spriter != null)	                                                   
			        spriter.Animator.Color = Color.White;		//Анимированный спрайт
			};
		}

		public static void Process(ColorBlinkAnimatorComponent[] components, GameTime gameTime)
		{
			foreach (var comp in components)
			{
				comp.Timer.Update(gameTime);
				if (comp.Timer.State == TimerState.Started)
				{
					// The blend amount is |cos(remaining ms / 100)| * 0.5, so it swings between 0
					// and 0.5 about every 314 ms; with 0 ms remaining it gives 0.5, half-way to
					// Color.
					var percent = (float)Math.Abs(Math.Cos(comp.Timer.TimeRemaining.TotalMilliseconds / 100) * 50) / 100;
				    var sprite = comp.Entity.GetFirstComponent<SpriteComponent>();
                    if (sprite != null)
                        sprite.Color = Color.Lerp(Color.White, comp.Color, percent);

                    var spriter = comp.Entity.GetFirstComponent<SpriterComponent>();
                    if(spriter != null)
                        spriter.Animator.Color = Color.Lerp(Color.White, comp.Color, percent);
				}
			}
		}
	}
}
