/*
 * Drives a fading flash: Play starts a CountdownTimer of the given length, and the static Process
 * fades the SpriteComponent tagged "Flash" from white to transparent while lowering the screen's
 * FlashLevel from 170 to 0. On completion, the entity's first SpriteComponent is set back to
 * white.
 */
using System;
using System.Linq;
using Froggy.Android.Screens;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Timers;

namespace Froggy.Android.Entities.Components
{
	public class FlashAnimatorComponent : BaseEntityComponent
	{
		private readonly float _time;
		public readonly InGameScreen Screen;

		public CountdownTimer Timer { get; private set; }

		public FlashAnimatorComponent(float time, InGameScreen screen)
		{
			_time = time;
			Screen = screen;
		}

		public void Play()
		{
			Timer = new CountdownTimer(_time);
			Timer.Start();

			Timer.Completed += (sender, args) =>
			{
				Entity.GetFirstComponent<SpriteComponent>().Color = Color.White;
			};
		}

		public static void Process(FlashAnimatorComponent[] components, GameTime gameTime)
		{
			foreach (var comp in components)
			{
				if (comp.Timer != null)
				{
					comp.Timer.Update(gameTime);
					if (comp.Timer.State == TimerState.Started)
					{
						var takenPercent = (float)(comp.Timer.Interval.TotalMilliseconds / comp.Timer.TimeRemaining.TotalMilliseconds);
                        
						var flash = comp.Entity.Components.OfType<SpriteComponent>().First(x => x.Tag == "Flash");
						flash.Color = Color.Lerp(Color.White, Color.Transparent, (float)Math.Pow(takenPercent - 1, 4));

						// FlashLevel reaches 0 when (ratio-1)*3 hits 1, which is ratio 4/3, a
						// quarter into the interval: 0.5 s of a 2 s flash.
						comp.Screen.FlashLevel = MathHelper.SmoothStep(170, 0,  (takenPercent-1)*3);
					}
				}

			}
		}
	}
}
