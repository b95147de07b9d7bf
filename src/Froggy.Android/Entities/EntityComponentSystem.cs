/*
 * Runs one screen's entities through an ordered list of component systems. Initialize must be
 * called after construction to register the built-in systems and then initialize them. Each Update
 * runs every enabled system, counts down delayed destructions, and only then removes the entities
 * queued for removal, so systems never see the collection change during their pass. Draw calls the
 * enabled systems in the same registration order. DyingEntity pairs an entity with the seconds
 * left before it is queued for removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Froggy.Android.Entities.Components;
using Froggy.Android.Entities.Components.Debug;
using Froggy.Android.Entities.Systems;
using Froggy.Android.Screens.GUI;
using Microsoft.Xna.Framework;
using MonoGame.Extended;

namespace Froggy.Android.Entities
{
    public class EntityComponentSystem
    {
        public FroggyGame Engine { get; }
        public ExtendedScreen Screen { get; }

        public EntityCollection Entities { get; }

        public DebugOverlay DebugOverlay { get; set; }

        /// <summary>
        /// Filled by DestroyEntity and emptied at the end of each Update.
        /// </summary>
        private readonly List<Entity> _entitiesToRemove;
        private readonly List<DyingEntity> _dyingEntities;
        
        /// <summary>
        /// The order of AddSystem calls is the order in which Update and Draw run.
        /// </summary>
        private readonly List<ComponentSystem> _systems;

        public EntityComponentSystem(FroggyGame engine, ExtendedScreen screen)
        {
            Engine = engine;
            Screen = screen;
            Entities = new EntityCollection();
            _entitiesToRemove = new List<Entity>();
            _dyingEntities = new List<DyingEntity>();
            _systems = new List<ComponentSystem>();
        }

        public void Initialize()
        {
            AddSystem(new MouseSystem(this));
            AddSystem(new TouchSystem(this));
            AddSystem(new MoveSystem(this));
            AddSystem(new TraceSystem(this));
            AddSystem(new ParticlesSystem(this));
            AddSystem(new SpriteBatchSystem(this));
            AddSystem(new AnimatorSystem(this));
            AddSystem(new TextSystem(this));
            AddSystem(new PuzzleSystem(this));
            // The debug system and overlay exist only while a debugger is attached. The system is
            // registered last, so it updates and draws after all the others.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                AddSystem(new DebugOverlaySystem(this));
                DebugOverlay = new DebugOverlay(Engine);
                DebugOverlay.Visible = true;
                // Sets the overlay's Y to the camera's bounding height minus the overlay's height,
                // which puts the overlay against the bottom edge.
                DebugOverlay.Position = new Vector2(0, Engine.CameraComponent.Camera.BoundingRectangle.Height - DebugOverlay.Size.Y);
                Engine.Components.Add(DebugOverlay);
            }

            // Initialization starts only after every system is registered, so a system's
            // Initialize can find any other built-in system through GetSystem.
            foreach (var i in _systems)
            {
                i.Initialize();
            }
        }

        /// <summary>
        /// Initialize does not initialize systems added after it has run.
        /// </summary>
        public void AddSystem(ComponentSystem system)
        {
            _systems.Add(system);
        }

        public T GetSystem<T>() where T : ComponentSystem
        {
            // Returns the first registered system of type T or a subclass of it, or null if there
            // is none.
            return _systems.OfType<T>().FirstOrDefault();
        }

        public Entity CreateEntity(string name)
        {
            var entity = new Entity(this, name);
            // When an entity's components change, the shared lookups are rebuilt so that
            // GetComponents in every system sees the new set.
            entity.OnComponentsChanged += (sender, args) =>
            {
                Entities.FlushLookups(entity);
            };
            // Throws if an entity with the same name already exists.
            Entities.Add(entity);
            return entity;
        }

        public void Update(GameTime gameTime)
        {
            foreach (var system in _systems)
            {
                if (system.Enabled)
                {
                    system.Update(gameTime);
                }
                
            }

            // After a removal, i-- makes the loop look again at the slot that the next entry moved
            // into. Example: with [A, B], A expires at i = 0 and B shifts to index 0. The
            // decrement and the loop's increment bring i back to 0, so B is still checked this
            // frame.
            for (var i = 0; i < _dyingEntities.Count; i++)
            {
                _dyingEntities[i].SecondsUntilDeath -= gameTime.GetElapsedSeconds();
                if (_dyingEntities[i].SecondsUntilDeath <= 0)
                {
                    // This only queues the entity. It is removed by the loop below in the same
                    // Update.
                    DestroyEntity(_dyingEntities[i].Entity);
                    _dyingEntities.Remove(_dyingEntities[i]);
                    i--;
                }
            }

            // Entities.Remove returns false without side effects for an entity already gone, so
            // queueing the same entity twice does no harm.
            foreach (var entity in _entitiesToRemove)
            {
                Entities.Remove(entity);
            }
            _entitiesToRemove.Clear();
        }

        public void Draw(GameTime gameTime)
        {
            foreach (var system in _systems)
            {
                if (system.Enabled)
                {
                    system.Draw(gameTime);
                }
                
            }
        }

        public void DestroyEntity(Entity entity, float delaySeconds)
        {
            // A delay of exactly zero queues the entity at once. A negative delay goes to the
            // dying list and expires on the next Update.
            if (delaySeconds.Equals(0f))
            {
                DestroyEntity(entity);
                return;
            }
            
            _dyingEntities.Add(new DyingEntity
            {
                Entity = entity,
                SecondsUntilDeath = delaySeconds
            });
        }

        public void DestroyEntity(Entity entity)
        {
            _entitiesToRemove.Add(entity);
        }
    }

    /// <summary>
    /// Its SecondsUntilDeath is decreased in place by Update, which is why it is a class and not a
    /// struct.
    /// </summary>
    public class DyingEntity
    {
        public Entity Entity;
        public float SecondsUntilDeath;
    }
}
