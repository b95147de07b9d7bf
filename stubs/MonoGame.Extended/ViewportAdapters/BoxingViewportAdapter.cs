// Stand-in for MonoGame.Extended (not served here): fits the virtual screen into the window, letterboxed or pillarboxed.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.ViewportAdapters;

public class BoxingViewportAdapter : ViewportAdapter
{
    private readonly GameWindow _window;
    private readonly GraphicsDevice _graphicsDevice;
    private Rectangle _box;

    public BoxingViewportAdapter(GameWindow window, GraphicsDevice graphicsDevice, int virtualWidth, int virtualHeight)
        : base(virtualWidth, virtualHeight)
    {
        _window = window;
        _graphicsDevice = graphicsDevice;
        Reset();
    }

    // Scales the virtual screen to whatever viewport is current: the letterbox after Reset, or a whole render target while one is set.
    public override Matrix GetScaleMatrix()
    {
        var viewport = _graphicsDevice.Viewport;
        return Matrix.CreateScale(viewport.Width / (float)VirtualWidth, viewport.Height / (float)VirtualHeight, 1);
    }

    public override Point PointToScreen(Point point) =>
        new Point((point.X - _box.X) * VirtualWidth / _box.Width, (point.Y - _box.Y) * VirtualHeight / _box.Height);

    public override void Reset()
    {
        var window = _window.ClientBounds;
        var scale = Math.Min(window.Width / (float)VirtualWidth, window.Height / (float)VirtualHeight);
        var width = Math.Max(1, (int)(VirtualWidth * scale + 0.5f));
        var height = Math.Max(1, (int)(VirtualHeight * scale + 0.5f));
        _box = new Rectangle((window.Width - width) / 2, (window.Height - height) / 2, width, height);
        _graphicsDevice.Viewport = new Viewport(_box);
    }
}
