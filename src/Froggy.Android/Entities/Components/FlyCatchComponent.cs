/*
 * Runs the frog's tongue catch of a fly. Setting TargetFly makes a new 300 ms CountdownTimer and
 * hides the two tongue sprites. Each frame, Process skips components with no resolved
 * FroggySpriter or no target. For the others it finds the angle and distance to the fly and holds
 * the "Catch" animation paused at a pose set by the angle. It then stretches the tongue out and
 * back over the timer and hides the fly once it is within reach during retraction. On completion
 * it switches to "Chewing" or "Idle" and clears the target.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using MonoGame.Extended;
using MonoGame.Extended.Shapes;
using MonoGame.Extended.Timers;

using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Froggy.Android.Entities.Components
{
    public class FlyCatchComponent : BaseEntityComponent
    {
        private Entity _targetFly;
        /// <summary>
        /// The length in milliseconds of one extend-and-retract cycle of the tongue.
        /// </summary>
        private const double CatchTime = 300;

        [DependentComponent]
        public SpriterComponent FroggySpriter { get; set; }

        /// <summary>
        /// Цель, которую нужно съесть
        /// </summary>
        public Entity TargetFly
        {
            get => _targetFly;
            set
            {
                _targetFly = value;
                // The timer is created here but not started. Process starts a fresh one when the
                // animation is "Idle".
                Timer = new CountdownTimer(TimeSpan.FromMilliseconds(CatchTime));

                // SingleOrDefault throws if more than one sprite has the same FileId, and returns
                // null if none has it. In the null case both tongue sprites are left untouched.
                var onlyTongue = FroggySpriter.Animator.FrameData.SpriteData.SingleOrDefault(x => x.FileId == 13);
                var startTongue = FroggySpriter.Animator.FrameData.SpriteData.SingleOrDefault(x => x.FileId == 14);
                if (onlyTongue != null && startTongue != null)
                {
                    startTongue.ScaleY = 0;
                    onlyTongue.ScaleY = 0;
                    onlyTongue.Alpha  = 0;
                    startTongue.Alpha = 0;
                }
            }
        }

        /// <summary>
        /// Initialize must run before any catch, because PlayTongueSound and PlayEatingSound call
        /// Play on these static sounds without a null check.
        /// </summary>
        public static void Initialize(SoundEffect eatingSound, SoundEffect tongueSound)
        {
            EatingSound = eatingSound;
            TongueSound = tongueSound;
        }

        public static SoundEffect TongueSound { get; set; }

        public static SoundEffect EatingSound { get; set; }

        public bool IsFirstFrame { get; set; }

        public CountdownTimer Timer { get; set; }

        public static void Process(FlyCatchComponent[] components, GameTime gameTime)
        {
            foreach (var flyCatchComponent in components)
            {
                if (!flyCatchComponent.IsDependencySatisfied || flyCatchComponent.TargetFly == null)
                {
                    continue;
                }

                flyCatchComponent.Timer?.Update(gameTime);

                var froggy = flyCatchComponent.FroggySpriter;
                var fly = flyCatchComponent.TargetFly.GetFirstComponent<SpriterComponent>();

                // Both branches pass a horizontal difference that is zero or negative, so a fly on
                // the left and a fly on the right at the same offset give the same angle.
                // FlipHorizontal handles the side. For example, a fly at the frog's X with Y 50
                // less gives atan2(50, 0) = 90°, which makes the tongue Angle 0 and the Progress
                // (90+25)/115 = 1.
                var angle = fly.Position.X > froggy.Position.X
                    ? Math.Atan2(froggy.Position.Y - fly.Position.Y, froggy.Position.X - fly.Position.X) / Math.PI * 180
                    : Math.Atan2(froggy.Position.Y - fly.Position.Y, fly.Position.X - froggy.Position.X) / Math.PI * 180;


                // Distance is measured to a point 20 units above the frog's position, not to the
                // position itself.
                var distance = Vector2.Distance(fly.Position, flyCatchComponent.FroggySpriter.Position + new Vector2(0, -20));

                // Playing "Catch" moves the animation off "Idle", so this restart happens once at
                // the start of a catch. When the fly is 60 or closer, the else branch below eats
                // it with no tongue.
                if (flyCatchComponent.FroggySpriter.Animator.CurrentAnimation.Name == "Idle")
                {
                    flyCatchComponent.Timer = new CountdownTimer(TimeSpan.FromMilliseconds(CatchTime));
                    flyCatchComponent.Timer.Start();

                    if (distance > 60)
                    {
                        flyCatchComponent.PlayTongueSound();
                        // Marks the first frame so that both tongue sprites are hidden again at
                        // the end of this pass.
                        flyCatchComponent.IsFirstFrame = true;
                        flyCatchComponent.FroggySpriter.Animator.Play("Catch");
                        flyCatchComponent.FroggySpriter.Animator.Speed = 0;
                    }
                }

                if (distance > 60)
                {
                    var onlyTongue = froggy.Animator.FrameData.SpriteData.SingleOrDefault(x => x.FileId == 13);
                    var startTongue = froggy.Animator.FrameData.SpriteData.SingleOrDefault(x => x.FileId == 14);
                    if (onlyTongue != null && startTongue != null)
                    {
                        startTongue.ScaleY = 0;
                        startTongue.Angle = onlyTongue.Angle = (float) angle - 90;
                        onlyTongue.ScaleY = 0;
                        flyCatchComponent.FroggySpriter.Animator.Play("Catch");
                        flyCatchComponent.FroggySpriter.Animator.Speed = 0;
                        flyCatchComponent.FroggySpriter.FlipHorizontal = fly.Position.X > froggy.Position.X;
                        // The animation speed is 0, so the frame is chosen by setting Progress
                        // from the angle. This points the frog at the fly rather than playing
                        // through.
                        flyCatchComponent.FroggySpriter.Animator.Progress = (float) ((angle + 25) / 115);

                        startTongue.Angle = onlyTongue.Angle = (float)angle - 90;
                        onlyTongue.Alpha = 1;
                        startTongue.Alpha = 0;
                        

                        if (flyCatchComponent.Timer != null)
                        {
                            if (flyCatchComponent.Timer.State != TimerState.Completed)
                            {
                                // flip turns true after half the interval (150 of 300 ms). The
                                // first half extends the tongue and the second half retracts it.
                                var flip = flyCatchComponent.Timer.CurrentTime.TotalMilliseconds > flyCatchComponent.Timer.Interval.TotalMilliseconds / 2f;

                                // progress goes from 0 up to 1 over the first half and from 1 back
                                // to 0 over the second. For example, 75 ms gives 0.25×2 = 0.5, and
                                // 225 ms gives 0.75×−2+2 = 0.5.
                                var progress = (float) (flyCatchComponent.Timer.CurrentTime.TotalMilliseconds /
                                           flyCatchComponent.Timer.Interval.TotalMilliseconds) * (flip ? -2f : 2f) + (flip ? 2:0);
                                
                                // On the first retracting frame with the fly within 237, the fly
                                // is hidden and the visible tongue sprite swaps from onlyTongue to
                                // startTongue. A fly farther away stays visible, and the catch
                                // ends as a miss.
                                if (flip && distance <= 237 && fly.IsVisible)
                                {
                                    fly.IsVisible = false;
                                    startTongue.Alpha = 1;
                                    onlyTongue.Alpha = 0;
                                }
                                if (!flip)
                                {
                                    startTongue.Alpha = 0;
                                }

                                // The tongue length eases from 0 to min(distance, 237)/237×2. For
                                // example, a distance of 118.5 at progress 1 gives ScaleY 1. The
                                // width eases from 5 down to 2.
                                startTongue.ScaleY = onlyTongue.ScaleY = MathHelper.SmoothStep(0, (float) Math.Min(distance, 237) / 237f * 2,
                                progress);
                                startTongue.ScaleX = onlyTongue.ScaleX = MathHelper.SmoothStep(5, 2, progress);
                            }
                            else
                            {
                                // When the timer completes, a fly that is still visible means a
                                // miss and the frog returns to "Idle". A hidden fly resets
                                // ChewingCount, plays "Chewing" and plays the eating sound.
                                if (fly.IsVisible)
                                {
                                    flyCatchComponent.FroggySpriter.Animator.Play("Idle");
                                    flyCatchComponent.FroggySpriter.Animator.Speed = 1;
                                }
                                else
                                {
                                    flyCatchComponent.FroggySpriter.Entity.GetFirstComponent<PlayerComponent>().ChewingCount = 0;
                                    flyCatchComponent.FroggySpriter.Animator.Play("Chewing");
                                    flyCatchComponent.FroggySpriter.Animator.Speed = 1;
                                    flyCatchComponent.PlayEatingSound();
                                }
                                
                                // Clearing the target runs the setter again, which makes a new
                                // unstarted timer and zeroes the scale and alpha of both tongue
                                // sprites.
                                flyCatchComponent.TargetFly = null;
                                startTongue.Alpha = 0;
                                startTongue.ScaleY = onlyTongue.ScaleY = 0;
                            }
                        }

                        if (flyCatchComponent.IsFirstFrame)
                        {
                            onlyTongue.Alpha = 0;
                            startTongue.Alpha = 0;
                            flyCatchComponent.IsFirstFrame = false;
                        }
                    }
                }
                else
                {
                    // A fly within 60 of the mouth point is eaten at once: it is hidden, chewing
                    // starts and the target is cleared in the same frame.
                    fly.IsVisible = false;
                    froggy.Entity.GetFirstComponent<PlayerComponent>().ChewingCount = 0;
                    flyCatchComponent.FroggySpriter.Animator.Play("Chewing");
                    flyCatchComponent.PlayEatingSound();
                    flyCatchComponent.FroggySpriter.Animator.Speed = 1;
                    flyCatchComponent.TargetFly = null;
                }
            }
        }

        private void PlayEatingSound()
        {
            // The arguments are volume, pitch and pan. Eating plays at 0.7 volume, and the tongue
            // sound at full volume.
            EatingSound.Play(0.7f, 0, 0);
        }

        private void PlayTongueSound()
        {
            TongueSound.Play(1f, 0, 0);
        }
    }
}
