/*
 * Draw layers start at 1, so the depth division in SpriteBatchExtensions never divides by zero.
 */
namespace Froggy.Android.Entities.Components
{
    public enum Layer
    {
        Background=1,
        Middle=2,
        Foreground=3,
        Gui=4,
        Super=5
    }
}
