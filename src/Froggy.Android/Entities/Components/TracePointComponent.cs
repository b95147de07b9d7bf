/*
 * Gives an entity an Order, a visibility flag and a PositionComponent that is filled by the base
 * class's dependency resolution.
 */
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Components
{
    public class TracePointComponent : BaseEntityComponent
    {
        [ComponentProperty]
        public int Order { get; set; }

        public bool IsVisible { get; set; }

        [DependentComponent]
        public PositionComponent PositionComponent { get; set; }
    }
}
