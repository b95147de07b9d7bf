// Stand-in for MonoGame.Extended (not served here): a small seeded xorshift random; integer upper bounds are inclusive.
using System;
using Microsoft.Xna.Framework;

namespace MonoGame.Extended;

public class FastRandom
{
    private uint _state;

    public FastRandom(int seed)
    {
        _state = (uint)seed * 2654435761u ^ 0x9E3779B9u;
        if (_state == 0)
            _state = 1;
    }

    public int Next(int max) => Next(0, max);

    public int Next(int min, int max) => min + (int)(NextUInt() % (uint)(max - min + 1));

    public float NextSingle(float min, float max) => min + (max - min) * (NextUInt() >> 8) / 16777216f;

    public void NextUnitVector(out Vector2 vector)
    {
        var angle = NextSingle(0, MathHelper.TwoPi);
        vector = new Vector2(MathF.Cos(angle), MathF.Sin(angle));
    }

    private uint NextUInt()
    {
        _state ^= _state << 13;
        _state ^= _state >> 17;
        _state ^= _state << 5;
        return _state;
    }
}
