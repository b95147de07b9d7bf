/*
 * Builds one level button as an entity with a sprite, click and touch listeners, the level number
 * drawn in large digits and three score stars. InitTextures must be called before Create, because
 * the constructor and RefreshScore read the static textures it sets. RefreshScore later reads the
 * stored score for the level, tints the stars and switches the button between its two textures.
 */
using System;
using System.Linq;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Entities.Systems;
using Froggy.Android.Managers;
using Froggy.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.TextureAtlases;

namespace Froggy.Android.Screens.GUI
{
    public class LevelButton : GUIElement
    {
        public LevelInfo LevelInfo { get; set; }
        
        private static Texture2D _notResolvedTexture2D;
        private static Texture2D _resolvedTexture2D;
        private static Texture2D _scoreStarTexture2D;

        /// <summary>
        /// Sets the textures shared by all buttons; needed before any button is built.
        /// </summary>
        public static void InitTextures(Texture2D resolvedTexture2D, Texture2D notResolvedTexture2D,
            Texture2D scoreStar)
        {
            _notResolvedTexture2D = notResolvedTexture2D;
            _resolvedTexture2D = resolvedTexture2D;
            _scoreStarTexture2D = scoreStar;
        }

        private LevelButton(Entity entity, LevelInfo levelInfo, Action onClick, int index, int score,
            ExtendedScreen ecsScreen) : base(entity)
        {
            LevelInfo = levelInfo;
            entity.AttachComponent(new PositionComponent());
            SpriteComponent sprite = new SpriteComponent(_resolvedTexture2D) {Origin = Vector2.Zero};
            entity.AttachComponent(sprite);
            entity.AttachComponent(new HoverFadeComponent());
            entity.AttachComponent(new MouseListenerComponent(onClick, ecsScreen));
            entity.AttachComponent(new TouchListenerComponent(onClick, ecsScreen));

            entity.GetFirstComponent<SpriteComponent>().RevalBoundings();

            // The label shows index + 1, so the button at index 0 reads 1.
            entity.AttachComponent(new TextStringComponent
            {
                Alignment = TextAlignment.Center,
                Text = (index + 1).ToString(),
                Color = Color.White,
                Font = GameFont.BigNumbers,
                Offset = new Vector2(111, 15)
            });

            // The stars are attached after the main sprite, so GetFirstComponent<SpriteComponent>
            // still returns the button sprite.
            for (int i = 1; i <= 3; i++)
            {
                SpriteComponent scoreStar = new SpriteComponent(_scoreStarTexture2D)
                    {Tag = "star", Layer = Layer.Foreground};
                entity.AttachComponent(scoreStar);
                // Each star's origin moves by 40 more horizontally: i = 1, 2, 3 give offsets of
                // 70, 110 and 150, all at 118 vertically.
                scoreStar.Origin -= new Vector2(30 + i * 40, 118);
            }
        }

        public void RefreshScore(UserDataManager userDataManager)
        {
            // Stars are found by their star tag, in the order they were attached.
            SpriteComponent[] stars = Entity.Components.OfType<SpriteComponent>().Where(x => x.Tag == "star")
                .ToArray();
            for (int i = 1; i <= 3; i++)
            {
                var star = stars[i - 1];
                int score = userDataManager.GetLevelScore(LevelInfo.Name);
                // Star i stays white when the score is at least i; with score 2, stars 1 and 2 are
                // white and star 3 is half-transparent black.
                star.Color = score < i ? new Color(Color.Black, 0.5f) : Color.White;
                // Any score above zero shows the resolved texture, zero shows the unresolved one.
                Entity.GetFirstComponent<SpriteComponent>().TextureRegion = score > 0
                    ? new TextureRegion2D(_resolvedTexture2D)
                    : new TextureRegion2D(_notResolvedTexture2D);
            }
        }

        public static LevelButton Create(EntityComponentSystem ecs, LevelInfo levelInfo, Action onClick, int index,
            int score)
        {
            // The entity is named after the level, as LevelButton_ followed by the level name.
            var levelButton = new LevelButton(ecs.CreateEntity($"LevelButton_{levelInfo.Name}"), levelInfo, onClick, index,
                score, ecs.Screen);
            levelButton.Entity.GetFirstComponent<SpriteComponent>().RevalBoundings();
            return levelButton;
        }
    }
}
