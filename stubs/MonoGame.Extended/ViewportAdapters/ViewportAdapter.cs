// Stand-in for MonoGame.Extended (not served here): maps a fixed virtual screen onto the graphics device's viewport.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.ViewportAdapters;

public abstract class ViewportAdapter
{
    protected ViewportAdapter(int virtualWidth, int virtualHeight)
    {
        VirtualWidth = virtualWidth;
        VirtualHeight = virtualHeight;
    }

    internal int VirtualWidth { get; }

    internal int VirtualHeight { get; }

    public Rectangle BoundingRectangle => new Rectangle(0, 0, VirtualWidth, VirtualHeight);

    public abstract Matrix GetScaleMatrix();

    public abstract Point PointToScreen(Point point);

    public abstract void Reset();
}
