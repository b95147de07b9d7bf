/*
 * Lays out level buttons in a grid anchored at the grid entity's position, all in the entity
 * system of the screen passed to Create. AddLevel places each new button in the next free cell,
 * five per row, and RefreshScore passes the stored scores on to every button.
 */
using System;
using System.Collections.Generic;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Managers;
using Froggy.Common;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Screens;

namespace Froggy.Android.Screens.GUI
{
    public class LevelGrid : GUIElement
    {
        private readonly EntityComponentSystem _ecs;
        private List<LevelButton> LevelButtons { get; }

        private LevelGrid(Entity entity, EntityComponentSystem ecs) : base(entity)
        {
            _ecs = ecs;
            entity.AttachComponent(new PositionComponent());
            LevelButtons = new List<LevelButton>();
        }

        public void AddLevel(LevelInfo levelInfo, Action action, int score)
        {
            const int cellWidth = 208;
            const int cellHeight = 130;

            // The button's index is the current count, so its label is count + 1.
            var levelButton = LevelButton.Create(_ecs, levelInfo, action, LevelButtons.Count, score);

            // Cells are 208 by 130 with a 20-unit gap between them; the eighth button (count 7)
            // goes to row 1, column 2, at (456, 150) from the grid position.
            var row = (int) Math.Floor(LevelButtons.Count / 5f);
            var column = (LevelButtons.Count) % 5;
            levelButton.Position = new Vector2(column * cellWidth + (column > 0 ? column * 20 : 0),
                              row * cellHeight + (row > 0 ? row * 20 : 0)) + Position;
            levelButton.Entity.GetFirstComponent<SpriteComponent>().RevalBoundings();
            LevelButtons.Add(levelButton);
        }

        public void RefreshScore(UserDataManager userDataManager)
        {
            foreach (var levelButton in LevelButtons)
                levelButton.RefreshScore(userDataManager);
        }

        public static LevelGrid Create(ExtendedScreen screen)
        {
            var entityManager = screen.EntityComponentSystem;
            return new LevelGrid(entityManager.CreateEntity("LevelGrid"), entityManager);
        }
    }
}
