/*
 * Base class for the systems run by EntityComponentSystem. Enabled starts true, and the virtual
 * Initialize, Update and Draw methods do nothing unless overridden. GetComponents passes the query
 * to the shared entity collection, which matches exact component types only.
 */
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Systems
{
    public abstract class ComponentSystem
    {
        public bool Enabled { get; set; }

        protected readonly EntityComponentSystem cs;

        protected ComponentSystem(EntityComponentSystem parent)
        {
            cs = parent;
            Enabled = true;
        }

        protected T[] GetComponents<T>() where T : BaseEntityComponent
        {
            return cs.Entities.GetComponents<T>();
        }

        protected FroggyGame Game => cs.Engine;

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
