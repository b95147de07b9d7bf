/*
 * Base class for entity components that fills its own component-typed properties from the owning
 * entity. The constructor uses reflection to gather the concrete type's properties that carry
 * DependentComponentAttribute and whose type derives from this class. When Entity is assigned, the
 * class raises OnAttachedToEntity and subscribes to the entity's OnComponentsChanged event, then
 * fills those properties from Entity.Components. IsDependencySatisfied then tells processors
 * whether every marked property holds a value.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Froggy.Android.Entities.Components
{
    /// <summary>
    ///     Базовый класс для компонентов сущности
    /// </summary>
    public abstract class BaseEntityComponent
    {
        public event EventHandler OnAttachedToEntity;

        private Entity _entity;
        private readonly PropertyInfo[] _relatedComponents;

        public Entity Entity
        {
            get => _entity;
            internal set
            {
                _entity = value;
                // The attach event fires before any dependency is resolved, so handlers can use
                // Entity, but the dependent properties may still be null at that point.
                OnAttachedToEntity?.Invoke(this, EventArgs.Empty);
                Entity.OnComponentsChanged += (sender, args) => ResolveDependency();
                ResolveDependency();
            }
        }

        /// <summary>
        /// DeclaredProperties only returns properties declared on the concrete type, not inherited
        /// ones. IsSubclassOf excludes a property typed exactly as BaseEntityComponent.
        /// </summary>
        protected BaseEntityComponent()
        {
            // Отбираем только свойства помеченные DependentComponent
            _relatedComponents = GetType()
                .GetTypeInfo()
                .DeclaredProperties
                .Where(x => x.PropertyType.GetTypeInfo().IsSubclassOf((typeof(BaseEntityComponent))) && x.GetCustomAttributes<DependentComponentAttribute>().Any())
                .ToArray();
        }

        protected virtual void ResolveDependency()
        {
            foreach (var dependentComponent in _relatedComponents)
            {
                // Only properties that are still null are filled. A match needs the component's
                // runtime type to equal the property type exactly, so a subclass instance is not
                // picked. With no marked properties, All returns true, so the component counts as
                // satisfied.
                if (dependentComponent.GetValue(this) == null)
                    dependentComponent.SetValue(this, Entity.Components.FirstOrDefault(x => x.GetType() == dependentComponent.PropertyType));
            }

            // Если все зависимости существуют
            IsDependencySatisfied = _relatedComponents.All(x => x.GetValue(this) != null);
        }

        public bool IsDependencySatisfied { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DependentComponentAttribute : Attribute
    {
        /// <summary>
        ///     Включить в состав обновляемых полей компонента
        /// </summary>
        public bool IncludeProperties { get; set; }
    }
    [AttributeUsage(AttributeTargets.Property)]
    public class ComponentPropertyAttribute : Attribute
    {
    }
}
