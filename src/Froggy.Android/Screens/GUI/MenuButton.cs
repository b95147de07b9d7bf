/*
 * Builds a menu button on the given entity by attaching, in this order, a position, a sprite, a
 * hover fade, mouse and touch listeners that share one action, and the bubble animator. It then
 * wraps the entity in a MenuButton.
 */
namespace Froggy.Android.Screens.GUI
{
    using System;

    using Components;
    using Entities;
    using Entities.Components;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class MenuButton : GUIElement
    {
        internal MenuButton(Entity entity)
            : base(entity)
        {
        }

        public static MenuButton Create(ExtendedScreen screen, Entity entity, Action action, Texture2D texture, Vector2 position, UserInputComponent userInputComponent, BubbleAnimatorComponent bubbleAnimator)
        {
            entity.AttachComponent(new PositionComponent { Position = position });
            var sprite = new SpriteComponent(texture);
            entity.AttachComponent(sprite);
            // Runs after AttachComponent, so the sprite already has its Entity set when it
            // recalculates its bounds.
            sprite.RevalBoundings();
            entity.AttachComponent(new HoverFadeComponent());
            entity.AttachComponent(new MouseListenerComponent(action, screen));
            entity.AttachComponent(new TouchListenerComponent(action, screen));
            entity.AttachComponent(bubbleAnimator);

            return new MenuButton(entity);
        }
    }
}
