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

            var lb = LevelButton.Create(_ecs, levelInfo, action, LevelButtons.Count, score);

            var width = (int) Math.Floor(LevelButtons.Count / 5f);
            var height = (LevelButtons.Count) % 5;
            lb.Position = new Vector2(height * cellWidth + (height > 0 ? height * 20 : 0),
                              width * cellHeight + (width > 0 ? width * 20 : 0)) + Position;
            lb.Entity.GetFirstComponent<SpriteComponent>().RevalBoundings();
            LevelButtons.Add(lb);
        }

        public void RefreshScore(UserDataManager userDataManager)
        {
            foreach (var lb in LevelButtons)
                lb.RefreshScore(userDataManager);
        }

        public static LevelGrid Create(ExtendedScreen screen)
        {
            var entityManager = screen.EntityComponentSystem;
            return new LevelGrid(entityManager.CreateEntity("LevelGrid"), entityManager);
        }
    }
}
