/*
 * Keeps the game's entities in an array plus three lookups: by name, from component type to the
 * entities that carry it, and from component type to the components themselves. Add and Remove
 * build a new array, update the name map themselves, and then rebuild both type-keyed lookups from
 * scratch by calling PrepareLookups. Between changes, the component and entity queries are plain
 * dictionary reads. FlushLookups does the same rebuild for changes made inside an entity. The
 * constructor calls Clear, so every field is non-null before first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Froggy.Android.Entities.Components;

namespace Froggy.Android.Entities
{
    public class EntityCollection : ICollection<Entity>
    {
        /// <summary>
        /// Each change assigns a new array instead of editing this one, so an enumerator from
        /// GetEnumerator keeps walking the array it started on.
        /// </summary>
        private Entity[] _entities;
        private Dictionary<string, Entity> _entitiesByNames;
        /// <summary>
        /// Keys come from GetType, so each component is filed under its exact runtime type. A
        /// DerivedX component is not found by a query for its base type BaseX.
        /// </summary>
        private Dictionary<Type, Entity[]> _entitiesByComponentType;
        private Dictionary<Type, BaseEntityComponent[]> _componentsByType;

        public EntityCollection()
        {
            Clear();
        }

        /// <summary>
        /// Regrouping every component of every entity costs time in proportion to the total
        /// component count, and it runs on each Add, Remove and FlushLookups. An entity that holds
        /// two components of one type is listed twice under that type.
        /// </summary>
        private void PrepareLookups()
        {
            _entitiesByComponentType = _entities
                .SelectMany(x => x.Components.Select(c => new { type = c.GetType(), entity = x }))
                .GroupBy(x => x.type)
                .ToDictionary(x => x.Key, x => x.Select(e => e.entity).ToArray());

            _componentsByType = _entities
                .SelectMany(x => x.Components)
                .GroupBy(x => x.GetType())
                .ToDictionary(x => x.Key, x => x.ToArray());
        }

        /// <summary>
        /// The entity argument is ignored, and the whole lookup is rebuilt.
        /// </summary>
        public void FlushLookups(Entity entity)
        {
            PrepareLookups();
        }

        public Entity GetEntityByName(string name)
        {
            Entity result;
            // An unknown name leaves result null, and that null is returned.
            _entitiesByNames.TryGetValue(name, out result);
            return result;
        }

        public IEnumerable<Entity> GetEntitiesByComponent<T>() where T : BaseEntityComponent
        {
            Entity[] result;
            _entitiesByComponentType.TryGetValue(typeof(T), out result);
            // A type that no entity carries gives an empty sequence, never null.
            return result ?? Enumerable.Empty<Entity>();
        }

        public T[] GetComponents<T>() where T : BaseEntityComponent
        {
            BaseEntityComponent[] result;
            if (_componentsByType.TryGetValue(typeof (T), out result))
            {
                // Each call copies the stored entries into a new array, so callers can change the
                // result without touching the lookup.
                return result.OfType<T>().ToArray();
            }
            return Enumerable.Empty<T>().ToArray();
        }

        public IEnumerator<Entity> GetEnumerator()
        {
            return ((IEnumerable<Entity>)_entities).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(Entity item)
        {
            
            var list =new List<Entity>(_entities) { item };
            // Dictionary.Add throws on a duplicate name. This happens before _entities is
            // replaced, so a failed Add leaves the collection unchanged.
            _entitiesByNames.Add(item.Name,item );
            _entities = list.ToArray();
            PrepareLookups();
        }

        public void Clear()
        {
            _entities = Enumerable.Empty<Entity>().ToArray();
            _entitiesByNames = new Dictionary<string, Entity>();
            _entitiesByComponentType = new Dictionary<Type, Entity[]>();
            // Unlike Remove, Clear does not call Release on TextStringComponent instances.
            _componentsByType = new Dictionary<Type, BaseEntityComponent[]>();
        }

        public bool Contains(Entity item)
        {
            return _entities.Contains(item);
        }

        public void CopyTo(Entity[] array, int arrayIndex)
        {
            _entities.CopyTo(array, arrayIndex);
        }

        public bool Remove(Entity item)
        {
            var list = new List<Entity>(_entities);
            // List.Remove takes out only the first equal entry. An entity not in the collection
            // returns false, and nothing else changes.
            if (!list.Remove(item))
                return false;
            _entities = list.ToArray();
            _entitiesByNames.Remove(item.Name);
            // Text components of the removed entity are released here, before the lookups are
            // rebuilt.
            foreach (var text in item.Components.OfType<TextStringComponent>())
                text.Release();
            PrepareLookups();
            return true;
        }

        public int Count => _entities.Length;
        public bool IsReadOnly => false;
    }
}
