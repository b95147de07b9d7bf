// Stand-in for MonoGame.Extended (not served here): what a GameTimer is doing.
namespace MonoGame.Extended.Timers;

public enum TimerState
{
    Started,
    Stopped,
    Completed
}
