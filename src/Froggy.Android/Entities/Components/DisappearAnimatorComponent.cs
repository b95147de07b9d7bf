/*
 * Shrinks and fades chosen components of an entity. Play starts a fresh CountdownTimer of the
 * configured length, and while it runs, the static Process sets Scale and Alpha on every component
 * whose exact type is in the list.
 */
using MonoGame.Extended;
using MonoGame.Extended.Timers;
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
	public class DisappearAnimatorComponent : BaseEntityComponent
	{
		private readonly float _time;
		private readonly Type[] _componentsToHide;

		public CountdownTimer Timer { get; set; }

		public DisappearAnimatorComponent(float time, Type[] componentsToHide)
		{
			_time = time;
			_componentsToHide = componentsToHide;
			Timer = new CountdownTimer(_time);
			Timer.Stop();
		}

		public void Play()
		{
			Timer = new CountdownTimer(_time);
			Timer.Start();

			Timer.Completed += (sender, args) =>
			{
			};
		}

		public static void Process(DisappearAnimatorComponent[] components, GameTime gameTime)
		{
			foreach (var comp in components)
			{
				if (comp.Timer != null)
				{
					comp.Timer.Update(gameTime);
					if (comp.Timer.State == TimerState.Started)
					{
						// The ratio of interval to time remaining is 1 at the start and then
						// rises. (ratio-1)^4 reaches 1 at half the interval, for example 0.8 s
						// with 0.4 s left, where the clamped SmoothStep gives 0, so the items are
						// fully hidden halfway through.
						var takenPercent = (float) (comp.Timer.Interval.TotalMilliseconds/comp.Timer.TimeRemaining.TotalMilliseconds);
						// Each listed type must implement both IScalable and IHasAlpha for the
						// casts below.
						foreach (var hideAvailableComp in comp.Entity.Components.Where(x => comp._componentsToHide.Contains(x.GetType())))
						{
							(hideAvailableComp as IScalable).Scale = new Vector2(MathHelper.SmoothStep(1, 0, (float)Math.Pow(takenPercent - 1, 4)));
							(hideAvailableComp as IHasAlpha).Alpha = MathHelper.SmoothStep(1, 0, (float)Math.Pow(takenPercent - 1, 4));
						}
					}
				}
			}
		}
	}
}
