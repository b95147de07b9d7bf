/*
 * Shows the level selection menu: LoadContent builds a back button leading to the main menu and a
 * grid with one button per level, each carrying its saved score. Choosing a level calls LoadLevel
 * on the InGameScreen and switches to that screen only from its afterLoad callback, so the level
 * is built before the transition. Reset replays the back button animation and refreshes the
 * scores.
 */
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens.GUI;
using Froggy.Common;
using HockeyApp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace Froggy.Android.Screens
{
    public class LevelPickerScreen : MenuScreen
    {
        private readonly FroggyGame _game;
        /// <summary>
        /// Copied into an array once in the constructor, so levels added to the manager afterwards
        /// are not listed.
        /// </summary>
        private readonly LevelInfo[] _levels;
        private SoundEffect _click;

        public LevelPickerScreen(FroggyGame game)
            : base(game)
        {
            _game = game;
            _levels = _game.LevelsManager.Levels.ToArray();
        }

        public override void Reset()
        {
            base.Reset();
            BackButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
            // Scores are reloaded from user data on each reset, so results saved since LoadContent
            // show up.
            LevelGrid.RefreshScore(_game.UserDataManager);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            _click = _game.Content.Load<SoundEffect>("Sound/click");
            BackgroundImage = _game.Content.Load<Texture2D>("Menu/bg1");

            BackButton =
                GUI.MenuButton.Create(
                    this,
                    EntityComponentSystem.CreateEntity("BackButton"),
                    () =>
                    {
                        // Click sound at 80% of the sound level with pitch raised by 0.6.
                        ButtonSound.Play(FroggyGame.UserData.GetSoundLevel()*0.8f, 0.6f, 0);
                        BackButton.Entity.GetFirstComponent<BubbleAnimatorComponent>().Play();
                        ScreenManager.FindScreen<LevelPickerScreen>().ShowWithTransition<MainMenuScreen>(true, true);
                    },
                    _game.Content.Load<Texture2D>("Menu/back"),
                    new Vector2(70, 730),
                    _game.UserInputComponent,
                    new BubbleAnimatorComponent(1, 3.6f, null, 0.6f, 0.1f));

            LevelGrid = GUI.LevelGrid.Create(this);
            LevelGrid.Position = new Vector2(80, 80);
            GUI.LevelButton.InitTextures(_game.Content.Load<Texture2D>("Menu/Button-Level"),
                _game.Content.Load<Texture2D>("Menu/Button-Level-Done"),
                _game.Content.Load<Texture2D>("Menu/Level-Score-Star"));
            // Levels appear in ascending order of jump point count, so shorter routes come first.
            foreach (var level in _levels.OrderBy(x => x.JumpPoints.Count()))
            {
                LevelGrid.AddLevel(level,
                    () =>
                    {
                        // Each iteration has its own foreach variable in C#, so every button's
                        // callback loads its own level.
                        ScreenManager.FindScreen<InGameScreen>().LoadLevel(level,
                            () =>
                            {
                                _click.Play(FroggyGame.UserData.GetSoundLevel(), 0, 0);
                                ScreenManager.FindScreen<LevelPickerScreen>().ShowWithTransition<InGameScreen>(true, true);
                            });
                    }, _game.UserDataManager.GetLevelScore(level.Name));
            }
        }

        public event EventHandler ContentLoaded;

        public GUI.MenuButton BackButton { get; set; }

        public GUI.LevelGrid LevelGrid { get; set; }
    }
}
