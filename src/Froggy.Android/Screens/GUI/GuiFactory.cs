/*
 * Extension that builds a clickable button entity. The entity gets a position, a sprite from the
 * given texture, a hover fade, and mouse and touch listeners, and it is returned for further
 * decoration.
 */
namespace Froggy.Android.Screens.GUI
{
    using System;

    using Entities;
    using Entities.Components;
    using Entities.Factories;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public static class GuiFactory
    {
        public static Entity CreateButton(this EntityComponentSystem ecs, string entityName, Texture2D texture, Vector2 position, Action action)
        {
            var entity = ecs.CreateEntity(entityName);

            entity.AttachComponent(new PositionComponent
            {
                Position = position,
            });

            var sprite = new SpriteComponent(texture);
            entity.AttachComponent(sprite);
            // The sprite is attached to the entity before RevalBoundings is called.
            sprite.RevalBoundings();
            entity.AttachComponent(new HoverFadeComponent());
            // Both listeners receive the same action and screen, so code that swaps the action
            // later has to set it on both, as DifficultyPicker does.
            entity.AttachComponent(new MouseListenerComponent(action, ecs.Screen));
            entity.AttachComponent(new TouchListenerComponent(action, ecs.Screen));

            return entity;
        }
    }
}
