/*
 * Lays out puzzle level thumbnails as a three-column grid of entities, each a clickable and
 * slightly tilted sprite. Create makes the grid's own entity in the screen's entity-component
 * system. AddLevel then makes one entity per level, places and tilts it by its index, and wires
 * both mouse and touch input to the given callback with that level's button. The buttons are kept
 * so ShowAll can set every thumbnail's alpha to 1.
 */
namespace Froggy.Android.Screens.GUI
{
    using System;
    using System.Collections.Generic;

    using Entities;
    using Entities.Components;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class PuzzleLevelGrid : GUIElement
    {
        /// <summary>
        ///     Масштаб миниатюры, с которого PuzzleGame начинает полёт картинки
        /// </summary>
        public const float ThumbnailScale = 0.23970038f;

        /// <summary>
        /// Tilts in degrees, reused in turn: index 7 takes Tilts[1], which is 3 degrees.
        /// </summary>
        private static readonly float[] Tilts = { -4, 3, -2, 5, -3, 2 };

        private readonly EntityComponentSystem _ecs;

        private readonly List<MenuButton> _buttons = new List<MenuButton>();

        private PuzzleLevelGrid(Entity entity, EntityComponentSystem ecs)
            : base(entity)
        {
            _ecs = ecs;
            entity.AttachComponent(new PositionComponent());
        }

        public void AddLevel(Action<MenuButton> onClick, int index, Texture2D txt)
        {
            var entity = _ecs.CreateEntity("PuzzleLevel" + index);
            var button = new MenuButton(entity);
            // Wraps the callback so both listeners pass it this level's button.
            Action action = () => onClick(button);
            // Drawn from its top-left corner (Origin zero), where SpriteComponent's bounding box starts too
            var size = new Vector2(txt.Width, txt.Height) * ThumbnailScale;
            // GetItemPosition gives the unrotated thumbnail's centre, so subtracting half the
            // scaled size gives its top-left corner.
            entity.AttachComponent(new PositionComponent { Position = GetItemPosition(index) - size / 2 });
            var sprite = new SpriteComponent(txt) { Origin = Vector2.Zero, Scale = new Vector2(ThumbnailScale), Rotation = GetItemRotation(index) };
            entity.AttachComponent(sprite);
            sprite.RevalBoundings();
            entity.AttachComponent(new MouseListenerComponent(action, _ecs.Screen));
            entity.AttachComponent(new TouchListenerComponent(action, _ecs.Screen));
            _buttons.Add(button);
        }

        public Vector2 GetItemPosition(int i)
        {
            // Rows run left to right in three columns 300 apart, with rows 260 apart: index 4 is
            // column 1, row 1, so it lands at Position + (428, 410).
            return Position + new Vector2(128 + i % 3 * 300, 150 + i / 3 * 260);
        }

        public float GetItemRotation(int i)
        {
            return MathHelper.ToRadians(Tilts[i % Tilts.Length]);
        }

        public void ShowAll()
        {
            foreach (var button in _buttons)
            {
                button.Entity.GetFirstComponent<SpriteComponent>().Alpha = 1f;
            }
        }

        public static PuzzleLevelGrid Create(ExtendedScreen screen)
        {
            return new PuzzleLevelGrid(screen.EntityComponentSystem.CreateEntity("PuzzleLevelGrid"), screen.EntityComponentSystem);
        }
    }
}
