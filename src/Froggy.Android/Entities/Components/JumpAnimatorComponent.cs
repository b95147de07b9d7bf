/*
 * Plays a squash-and-stretch jump on the entity's SpriterComponent. Play restarts a 180 ms
 * compression timer and makes a fresh, stopped 1700 ms elastic Tweener that runs from 0.15 to 0.
 * While compressing, Process squashes the scale. When the timer elapses it sets
 * IsCompressionComplete, which starts the tweener, and plays "Jump1", the jump sound and the
 * current platform's bounce. After that the tweener's position drives a short wobble.
 */
using System;

using Froggy.Android.MathHelp;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using MonoGame.Extended.Timers;

namespace Froggy.Android.Entities.Components
{
    public class JumpAnimatorComponent : BaseEntityComponent
    {
        public readonly SoundEffect JumpSound;

        private float _amount;

        public Tweener TweenerScale { get; protected set; }

        public CountdownTimer CompressionClock { get; protected set; }

        private bool _isCompressionComplete;

        /// <summary>
        /// Прогресс анимации фронгги, которая эмулирует сжатие перед прыжком
        /// </summary>
        public float CompressionAmount => (float) (CompressionClock.CurrentTime.TotalMilliseconds/CompressionClock.Interval.TotalMilliseconds);

        public bool IsCompressionComplete
        {
            get => _isCompressionComplete;
            set
            {
                _isCompressionComplete = value;
                // Setting true starts TweenerScale, while setting false leaves it alone. Play
                // therefore replaces the tweener with a stopped one before resetting this flag.
                if (_isCompressionComplete)
                {
                    TweenerScale.Start();
                }
            }
        }

        public JumpAnimatorComponent(SoundEffect jumpSound)
        {
            JumpSound = jumpSound;
            CompressionClock = new CountdownTimer(TimeSpan.FromMilliseconds(180));
            CompressionClock.Stop();

            TweenerScale = new Tweener(0.15f, 0, TimeSpan.FromMilliseconds(1700), Elastic.EaseOut);
        }

        public void Play()
        {
            // A new tweener for each jump makes the wobble start again from 0.15 instead of
            // continuing an earlier run.
            TweenerScale = new Tweener(0.15f, 0, TimeSpan.FromMilliseconds(1700), Elastic.EaseOut);
            TweenerScale.Stop();

            IsCompressionComplete = false;
            Init(2.2f, Elastic.EaseOut);
            CompressionClock.Restart();
            CompressionClock.Start();
        }

        private void Init(float amount, Func<float, float, float, float, float> easeOut)
        {
        }

        public static void Process(JumpAnimatorComponent[] components, GameTime gameTime)
        {
            foreach (var jumpAnimatorComponent in components)
            {
                jumpAnimatorComponent.CompressionClock.Update(gameTime);
                jumpAnimatorComponent.TweenerScale.Update(gameTime);


                var spriter = jumpAnimatorComponent.Entity.GetFirstComponent<SpriterComponent>();
                if (!jumpAnimatorComponent.IsCompressionComplete)
                {
                    // The squash eases from 0 to 0.11. For example, halfway gives SmoothStep(0,
                    // 0.11, 0.5) = 0.055, so the scale becomes BaseScale + (±0.055, −0.055), with
                    // the X sign set by FlipHorizontal.
                    var offset = MathHelper.SmoothStep(0, 0.11f, jumpAnimatorComponent.CompressionAmount);
                    spriter.Animator.Scale = spriter.BaseScale + new Vector2(offset * (spriter.FlipHorizontal ? 1 : -1), -offset);
                }

                if (jumpAnimatorComponent.TweenerScale.Running && jumpAnimatorComponent.IsCompressionComplete)
                {
                    // Min caps the wobble at 0.06, so the elastic start at 0.15 is flattened until
                    // the tween drops below 0.06.
                    var offset = MathHelper.Min(jumpAnimatorComponent.TweenerScale.Position, 0.06f);
                    spriter.Animator.Scale = spriter.BaseScale + new Vector2(offset * (spriter.FlipHorizontal ? 1 : -1), -offset);
                }

                if (jumpAnimatorComponent.CompressionClock.CurrentTime.TotalMilliseconds >= jumpAnimatorComponent.CompressionClock.Interval.TotalMilliseconds && !jumpAnimatorComponent.IsCompressionComplete)
                {
                    jumpAnimatorComponent.IsCompressionComplete = true;
                    spriter.Animator.Play("Jump1");
                    // The upper bound is exclusive, so the pitch falls between −0.15 and 0.14. The
                    // volume is half the user's sound level.
                    var randPitch = new Random().Next(-15, 15)/100f;
                    var volume = FroggyGame.UserData.GetSoundLevel();
                    jumpAnimatorComponent.JumpSound.Play(volume*0.5f, randPitch, 0);

                    // Needs a PlayerComponent whose CurrentPlatform has a BounceAnimatorComponent,
                    // because the calls are chained with no null checks.
                    jumpAnimatorComponent.Entity.GetFirstComponent<PlayerComponent>().CurrentPlatform.GetFirstComponent<BounceAnimatorComponent>().Play();
                }
            }
        }
    }
}
