/*
 * A rotatable puzzle piece. Rotate queues a number of turns only when nothing is pending, and
 * IsRight reports whether the sprite's rotation is a whole number of full turns.
 */
using System;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Timers;

namespace Froggy.Android.Entities.Components
{
    public class PuzzlePartComponent: BaseEntityComponent
    {
        public PuzzlePartComponent(Action checkRight)
        {
            CheckRight = checkRight;
        }

        public int Rotations { get; set; }

        public float TargetAngle { get; set; }

        public double RotationStartTime { get; set; }

        public float RotationStartAngle { get; set; }

        public CountdownTimer Timer { get; set; }

        public Action CheckRight { get; }
        public bool IsRight
        {
            get
            {
                var angle = Entity.GetFirstComponent<SpriteComponent>().Rotation;
                if (angle == 0) return true;
                // IEEERemainder folds the angle into [−π, π], so 4π gives 0 and counts as right,
                // while π stays π and does not.
                if (Math.Abs(Math.IEEERemainder(angle, MathHelper.TwoPi)) < 0.01) return true;
                return false;
            }
        }

        public bool ApplyScale { get; set; }

        /// <summary>
        /// Refuses while earlier Rotations are pending or the timer is running. When accepted, it
        /// moves the sprite to Foreground and the "bevel"-tagged component to Super.
        /// </summary>
        public bool Rotate(int r)
        {
            if (Rotations != 0 || (Timer != null && Timer.State == TimerState.Started))
                return false;
            Rotations = r;
            Entity.GetFirstComponent<SpriteComponent>().Layer = Layer.Foreground;
            Entity.GetComponentByTagName("bevel").Layer=Layer.Super;
            return true;
        }
    }
}
