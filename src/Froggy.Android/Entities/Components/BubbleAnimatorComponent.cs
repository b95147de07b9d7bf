/*
 * Pops an entity's sprites in by growing their scale from zero. X scale follows one elastic
 * tweener at once, while Y scale follows a second tweener that only advances after a 0.12 s
 * CountdownTimer completes, which gives a stretched pop. Play resets and starts all three; the
 * first call plays the fade-in sound, and later calls rebuild the tweeners so they start from 0.5
 * instead of 0. The static Process updates them each frame and writes the pair into every
 * SpriteComponent's Scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Froggy.Android.MathHelp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using MonoGame.Extended.Timers;

namespace Froggy.Android.Entities.Components
{
	public class BubbleAnimatorComponent : BaseEntityComponent
	{
		private readonly float _amount;
		private readonly float _shift;
		private readonly float _volume;
		private readonly float _seconds;
		private readonly SoundEffect _fadeInSound;

		[DependentComponent(IncludeProperties = true)]
		public SpriteComponent SpriteComponent { get; protected set; }

		public Tweener TweenerScaleY { get; protected set; }
		public Tweener TweenerScaleX { get; protected set; }

		public CountdownTimer Delay { get; protected set; }

		public bool IsSecondRun { get; protected set; }

		public BubbleAnimatorComponent(float amount, float seconds, SoundEffect fadeInSound, float shift, float volume = 0.1f)
		{
			_amount = amount;
			_seconds = seconds;
			_fadeInSound = fadeInSound;
			_shift = shift;
			_volume = volume;

			Init(0, amount, seconds, Elastic.EaseOut);
		}

		private void Init(float start, float amount, float seconds, TweeningFunction tweeningFunction)
		{
			TweenerScaleX = new Tweener(start, amount, TimeSpan.FromSeconds(seconds), tweeningFunction);
			TweenerScaleY = new Tweener(start, amount, TimeSpan.FromSeconds(seconds), tweeningFunction);
			Delay = new CountdownTimer(TimeSpan.FromSeconds(0.12));

			TweenerScaleY.Stop();
			TweenerScaleX.Stop();
			TweenerScaleX.Ended += () =>
			{
				TweenerScaleX.Stop();
			};
			// When Y finishes, the delay is restarted and then stopped, so its state is no longer
			// Completed and Process stops advancing Y.
			TweenerScaleY.Ended += () =>
			{
				TweenerScaleY.Stop();
				Delay.Restart();
				Delay.Stop();
			};
		}

		public void Play()
		{
			if (IsSecondRun)
			{
				Init(0.5f, _amount, _seconds, Elastic.EaseOut);
			}
			else
			{
				if(_fadeInSound != null)
				{
					// Volume is the user's sound level times the constructor volume, so level 1
					// and 0.8 gives 0.8; the shift is passed in as pitch.
					var volume = FroggyGame.UserData.GetSoundLevel() * _volume;
					_fadeInSound.Play(volume, _shift, 0);
				}
			}
			foreach (var sc in Entity.Components.OfType<SpriteComponent>())
			{
				sc.Scale = Vector2.Zero;
			}
			Delay.Restart();
			Delay.Start();
			TweenerScaleX.Reset();
			TweenerScaleY.Reset();
			TweenerScaleX.Start();
			TweenerScaleY.Start();
			IsSecondRun = true;
		}

		public static void Process(IEnumerable<BubbleAnimatorComponent> components, GameTime gameTime)
		{
			foreach (var comp in components)
			{
				comp.Delay.Update(gameTime);

				comp.TweenerScaleX.Update(gameTime);
				if (comp.Delay.State == TimerState.Completed)
				{
					comp.TweenerScaleY.Update(gameTime);
				}
				// Scale is written every frame, even after both tweeners stop, so any other Scale
				// set on these sprites is replaced.
				foreach (var sc in comp.Entity.Components.OfType<SpriteComponent>())
				{
					sc.Scale = new Vector2(comp.TweenerScaleX.Position, comp.TweenerScaleY.Position);
				}
			}
		}
	}
}
