// Stand-in for MonoGame.Extended (not served here): a hue (degrees) / saturation / lightness colour.
using System;
using Microsoft.Xna.Framework;

namespace MonoGame.Extended;

public readonly struct HslColor
{
    public HslColor(float h, float s, float l)
    {
        H = h;
        S = s;
        L = l;
    }

    /// <summary>
    /// Internal here, while MonoGame.Extended's HslColor exposes H, S and L publicly.
    /// </summary>
    internal float H { get; }

    internal float S { get; }

    internal float L { get; }

    internal static HslColor Lerp(HslColor a, HslColor b, float amount) =>
        new HslColor(MathHelper.Lerp(a.H, b.H, amount), MathHelper.Lerp(a.S, b.S, amount), MathHelper.Lerp(a.L, b.L, amount));

    internal Color ToRgb()
    {
        var c = (1 - Math.Abs(2 * L - 1)) * S;
        var h = (H % 360 + 360) % 360 / 60f;
        var x = c * (1 - Math.Abs(h % 2 - 1));
        var m = L - c / 2;
        var (r, g, b) = h < 1 ? (c, x, 0f) : h < 2 ? (x, c, 0f) : h < 3 ? (0f, c, x) : h < 4 ? (0f, x, c) : h < 5 ? (x, 0f, c) : (c, 0f, x);
        return new Color(r + m, g + m, b + m);
    }
}
