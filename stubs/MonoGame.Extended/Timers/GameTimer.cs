// Stand-in for MonoGame.Extended (not served here): a timer that advances by the game's elapsed time while started.
using System;
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Timers;

public abstract class GameTimer
{
    public TimeSpan CurrentTime { get; protected set; }

    public TimerState State { get; protected set; }

    public void Start() => State = TimerState.Started;

    public void Stop()
    {
        State = TimerState.Stopped;
        CurrentTime = TimeSpan.Zero;
    }

    public void Restart()
    {
        Stop();
        Start();
    }

    public void Update(GameTime gameTime)
    {
        if (State != TimerState.Started)
            return;
        CurrentTime += gameTime.ElapsedGameTime;
        OnUpdate();
    }

    protected abstract void OnUpdate();
}
