/*
 * Exposes a per-axis scale, as a vector, for reading and setting.
 */
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
    public interface IScalable
    {
        Vector2 Scale { get; set; }
    }
}
