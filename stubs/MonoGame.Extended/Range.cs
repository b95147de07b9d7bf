// Stand-in for MonoGame.Extended (not served here): a min..max range, as particle release parameters take it.
namespace MonoGame.Extended;

public readonly struct Range<T>
{
    public Range(T min, T max)
    {
        Min = min;
        Max = max;
    }

    internal T Min { get; }

    internal T Max { get; }
}
