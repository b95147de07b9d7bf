/*
 * Moves a float from a start value to an end value over a duration. Start enables it. Each Update
 * adds the frame time and asks the easing function for Position. At the duration Position snaps to
 * the exact end, Ended is raised, and later Updates do nothing until a Reset.
 */
using System;
using Microsoft.Xna.Framework;

namespace Froggy.Android.MathHelp
{
    public class Tweener
    {
        private readonly TweeningFunction _tweeningFunction;
        private readonly float _duration;
        private float _from;
        private float _change;

        /// <summary>
        ///     Прошедшее время, в секундах
        /// </summary>
        public float elapsed;

        public Tweener(float from, float to, TimeSpan duration, TweeningFunction tweeningFunction)
        {
            _from = from;
            _change = to - from;
            _duration = (float)duration.TotalSeconds;
            _tweeningFunction = tweeningFunction;
            Position = from;
        }

        public float Position { get; private set; }

        public bool Running { get; private set; }

        public event Action Ended;

        public void Start()
        {
            Running = true;
        }

        public void Stop()
        {
            Running = false;
        }

        public void Reset()
        {
            elapsed = 0;
            Position = _from;
        }

        /// <summary>
        /// Sets the new target from the current Position, so an interrupted tween carries on
        /// without a jump. For example, at Position 0.4 on the way to 1, Reset(0) starts a new run
        /// from 0.4 to 0.
        /// </summary>
        public void Reset(float to)
        {
            _from = Position;
            _change = to - Position;
            elapsed = 0;
        }

        /// <summary>
        /// Targets _from, which after an earlier Reset(to) is the position at that reset rather
        /// than the constructor's start.
        /// </summary>
        public void Reverse()
        {
            Reset(_from);
        }

        public void Update(GameTime gameTime)
        {
            if (!Running || elapsed >= _duration)
                return;

            elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (elapsed >= _duration)
            {
                elapsed = _duration;
                Position = _from + _change;
                Ended?.Invoke();
                return;
            }

            Position = _tweeningFunction(elapsed, _from, _change, _duration);
        }
    }
}
