/*
 * Shows one button per entry in a fixed list of grid sizes, stacked vertically under the picker's
 * entity, and reports the chosen size through a callback. Create builds the picker on a screen's
 * entity system and calls RefreshSelection, so the first entry starts highlighted. Each button's
 * click handler stores its index, restyles every label through RefreshSelection, passes that
 * button's Point to the callback and plays the button's bubble animation.
 */
namespace Froggy.Android.Screens.GUI
{
    using System;
    using System.Collections.Generic;

    using Entities;
    using Entities.Components;
    using Entities.Factories;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class DifficultyPicker : GUIElement
    {
        private readonly Entity _entity;

        private readonly List<Entity> _buttons;

        /// <summary>
        /// Each Point is shown as "Y x X", so (4, 3) is labelled "3x4" and (5, 4) is labelled
        /// "4x5".
        /// </summary>
        private readonly List<Point> _difficulties = new List<Point> { new Point(4, 3), new Point(5, 4)}; 

        private int _pickedIndex;

        /// <summary>
        /// Private, so instances come only from Create, which also applies the first highlight.
        /// </summary>
        DifficultyPicker(Entity entity, Action<Point> clickCallback, EntityComponentSystem ecs)
            : base(entity)
        {
            _entity = entity;
            _buttons = new List<Entity>();

            // Vector2(140) sets both coordinates, so the picker sits at (140, 140) and the buttons
            // are laid out from there.
            entity.AttachComponent(
                new PositionComponent
                {
                    Position = new Vector2(140),
                });

            _pickedIndex = 0;

            for (int i = 0; i < _difficulties.Count; i++)
            {
                // Buttons are 135 units apart vertically: index 0 sits at the picker's position
                // and index 1 at (140, 275).
                var pos = _entity.Position + new Vector2(0, i * 135);

                // The action passed here is replaced on both listeners below.
                var button = GuiFactory.CreateButton(ecs, "diffButton" + i, ecs.Engine.Content.Load<Texture2D>("Menu/EmptyButton"), pos, () => { });


                // The loop variable is copied so that each handler captures its own index rather
                // than the final value of i.
                var index = i;

                var diff = _difficulties[i];

                button.AttachComponent(new TextStringComponent { Color = Color.White, Alignment = TextAlignment.Center, Text = $"{diff.Y}x{diff.X}", Offset = new Vector2(0, -15) });

                FxFactory.AddBubbleClickAnimation(button);

                // The same handler is assigned to the mouse and the touch listener, so both inputs
                // pick identically.
                button.GetFirstComponent<MouseListenerComponent>().Action = button.GetFirstComponent<TouchListenerComponent>().Action = () =>
                    {
                        _pickedIndex = index;
                        RefreshSelection();
                        clickCallback(diff);
                        button.GetFirstComponent<BubbleAnimatorComponent>().Play();
                    };
                _buttons.Add(button);
            }
        }

        public void RefreshSelection()
        {
            for (int i = 0; i < _buttons.Count; i++)
            {
                var buttonEntity = _buttons[i];

                // The picked label gets full alpha and yellow; every other label gets half alpha
                // and white.
                buttonEntity.GetFirstComponent<TextStringComponent>().Alpha = i == _pickedIndex ? 1f : 0.5f;

                buttonEntity.GetFirstComponent<TextStringComponent>().Color = i == _pickedIndex ? Color.Yellow : Color.White;
            }
        }

        public static DifficultyPicker Create(ExtendedScreen screen, Action<Point> action)
        {
            var picker = new DifficultyPicker(screen.EntityComponentSystem.CreateEntity("DifficultyPicker"), action, screen.EntityComponentSystem);
            picker.RefreshSelection();
            return picker;
        }
    }
}
