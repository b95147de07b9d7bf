/*
 * An entity is a name plus a list of components. Attaching a component sets the component's
 * back-reference to this entity and then raises OnComponentsChanged. Lookups filter the list by
 * type, or by sprite tag, and give the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities
{
    /// <summary>
    ///     Сущность: имя и набор компонентов
    /// </summary>
    public class Entity
    {
        public Entity(EntityComponentSystem entityComponentSystem, string name)
        {
            Name = name;
            Components = new List<BaseEntityComponent>();
        }

        public string Name { get; }

        public List<BaseEntityComponent> Components { get; }

        public event EventHandler OnComponentsChanged;

        /// <summary>
        /// Throws NullReferenceException when no PositionComponent is attached, because
        /// GetFirstComponent then returns null.
        /// </summary>
        public Vector2 Position => GetFirstComponent<PositionComponent>().Position;

        /// <summary>
        /// True for an entity with no components, since All over an empty list is true.
        /// </summary>
        public bool IsAllComponentsDependencySatisfied => Components.All(x => x.IsDependencySatisfied);

        public void AttachComponent(BaseEntityComponent component)
        {
            Components.Add(component);
            component.Entity = this;
            OnComponentsChanged?.Invoke(this, EventArgs.Empty);
        }

        public T GetFirstComponent<T>() where T : BaseEntityComponent
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public bool HasComponent<T>() where T : BaseEntityComponent
        {
            return Components.OfType<T>().Any();
        }

        public SpriteComponent GetComponentByTagName(string tag)
        {
            return Components.OfType<SpriteComponent>().FirstOrDefault(x => x.Tag == tag);
        }
    }
}
