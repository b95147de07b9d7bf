// Stand-in for MonoGame.Extended (not served here): counts up to its interval from the moment it is made, then completes once.
using System;

namespace MonoGame.Extended.Timers;

public class CountdownTimer : GameTimer
{
    public CountdownTimer(double intervalSeconds) : this(TimeSpan.FromSeconds(intervalSeconds))
    {
    }

    public CountdownTimer(TimeSpan interval)
    {
        Interval = interval;
        Start();
    }

    public event EventHandler Completed;

    public TimeSpan Interval { get; }

    public TimeSpan TimeRemaining => Interval - CurrentTime;

    protected override void OnUpdate()
    {
        if (CurrentTime < Interval)
            return;
        CurrentTime = Interval;
        State = TimerState.Completed;
        Completed?.Invoke(this, EventArgs.Empty);
    }
}
