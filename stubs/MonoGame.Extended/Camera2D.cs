// Stand-in for MonoGame.Extended (not served here): a 2D camera over a viewport adapter's virtual screen, zooming about its centre.
using Microsoft.Xna.Framework;
using MonoGame.Extended.Shapes;
using MonoGame.Extended.ViewportAdapters;

namespace MonoGame.Extended;

public class Camera2D
{
    private readonly ViewportAdapter _viewportAdapter;

    public Camera2D(ViewportAdapter viewportAdapter)
    {
        _viewportAdapter = viewportAdapter;
    }

    /// <summary>
    /// Zoom is fixed at 1 here; the library's camera lets it be set, and also moves and rotates.
    /// </summary>
    public float Zoom { get; } = 1f;

    public RectangleF BoundingRectangle
    {
        get
        {
            var width = _viewportAdapter.VirtualWidth / Zoom;
            var height = _viewportAdapter.VirtualHeight / Zoom;
            return new RectangleF((_viewportAdapter.VirtualWidth - width) / 2, (_viewportAdapter.VirtualHeight - height) / 2, width, height);
        }
    }

    public Matrix GetViewMatrix()
    {
        var origin = new Vector3(_viewportAdapter.VirtualWidth / 2f, _viewportAdapter.VirtualHeight / 2f, 0);
        return Matrix.CreateTranslation(-origin) * Matrix.CreateScale(Zoom, Zoom, 1) * Matrix.CreateTranslation(origin) * _viewportAdapter.GetScaleMatrix();
    }
}
