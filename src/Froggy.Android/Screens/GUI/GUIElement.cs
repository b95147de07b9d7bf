/*
 * Base for GUI widgets that wrap one entity. Position is read from the entity but written to its
 * PositionComponent, so that component must be attached before the setter is used.
 */
namespace Froggy.Android.Screens.GUI
{
    using Entities;
    using Entities.Components;

    using Microsoft.Xna.Framework;

    public class GUIElement
    {
        public Entity Entity { get; }

        public Vector2 Position
        {
            get
            {
                return Entity.Position;
            }

            set
            {
                Entity.GetFirstComponent<PositionComponent>().Position = value;
            }
        }

        protected GUIElement(Entity entity)
        {
            this.Entity = entity;
        }
    }
}
