/*
 * Each test starts a level through Play, marks some flies as eaten, passes the level and steps the
 * shared game, then checks the end-of-level popup, the saved score and where the popup's buttons
 * lead. Popup reads the popup screen's private _ecs field by reflection because the popup keeps
 * its own entity system. LanguageHandlers reads Localize's private LanguageChanged field the same
 * way and counts the delegates subscribed to it. Game objects are only touched inside _f.Run, on
 * the game thread that owns the GL context.
 */
using System;
using System.Linq;
using System.Reflection;
using Froggy.Android;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Localization;
using Froggy.Android.Managers;
using Froggy.Android.Screens;
using Froggy.Android.Screens.GUI;
using Froggy.Common.Localization;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Timers;
using Xamarin.Forms;
using Xunit;

namespace Froggy.Tests
{
    [Collection("game")]
    public class LevelEndTests
    {
        private readonly GameFixture _f;

        public LevelEndTests(GameFixture fixture)
        {
            _f = fixture;
        }

        /// <summary>An entity of the popup (its buttons, stars), which keeps its own entity system.</summary>
        private Entity Popup(InGameScreen game, string name) => _f.Run(() =>
            ((EntityComponentSystem)typeof(LevelEndPopupScreen).GetField("_ecs", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(game.LevelEndPopupScreen)).Entities.GetEntityByName(name));

        /// <summary>Hides the flies the frog has eaten (as FlyCatchComponent does) and clears the level's saved score.</summary>
        private string Eat(InGameScreen game, int flies) => _f.Run(() =>
        {
            // The tests assume the level holds exactly three flies; Take(flies) hides the first
            // ones, so flies 2 leaves one fly visible.
            Assert.Equal(3, game.Flies.Count());
            foreach (var fly in game.Flies.Take(flies))
                fly.GetFirstComponent<SpriterComponent>().IsVisible = false;
            // A score of -1 clears what earlier tests saved, so the score read after passing comes
            // from this run alone.
            FroggyGame.UserData.SetLevelScore(game.CurrentLevel.Name, -1);
            return game.CurrentLevel.Name;
        });

        /// <summary>The texts that follow the language: one handler on the service for each text component alive.</summary>
        private static int LanguageHandlers() =>
            ((Delegate)typeof(Localize).GetField(nameof(ILocalize.LanguageChanged), BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(DependencyService.Get<ILocalize>()))?.GetInvocationList().Length ?? 0;

        [Fact]
        public void StarsFlyInTheScoreIsSavedAndTheGridShowsIt()
        {
            var game = Play.Level(_f);
            var level = Eat(game, 3);
            Play.Pass(_f, game);
            // 2.5 s gives the stars time to finish flying in before their opacity and position are
            // checked.
            _f.Step(2.5);
            _f.Run(() =>
            {
                for (var i = 0; i < 3; i++)
                {
                    var star = Popup(game, "ScoreStar" + i);
                    Assert.Equal(1f, star.GetFirstComponent<SpriteComponent>().Alpha);
                    // Each star must end within one unit of its holder, so the check allows for
                    // float rounding.
                    Assert.True(Vector2.Distance(Popup(game, "ScoreStarHolder" + i).Position, star.Position) < 1);
                }
            });
            // A fresh UserDataManager is used, so the score must have been saved, not only held in
            // FroggyGame.UserData.
            Assert.Equal(3, new UserDataManager().GetLevelScore(level));

            _f.Click(Popup(game, "backButton"));
            var picker = _f.Screen<LevelPickerScreen>();
            Assert.True(_f.StepUntil(() => picker.IsVisible && !game.IsVisible, 0.6));
            _f.Run(() =>
            {
                var stars = picker.EntityComponentSystem.Entities.GetEntityByName("LevelButton_" + level)
                    .Components.OfType<SpriteComponent>().Where(x => x.Tag == "star");
                // White marks an earned star; with all three flies eaten, every star of the
                // level's button is white.
                Assert.All(stars, x => Assert.Equal(Color.White, x.Color));
            });
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 1)]
        [InlineData(2, 2)]
        public void StarsCountTheFliesEaten(int eaten, int stars)
        {
            var game = Play.Level(_f);
            var level = Eat(game, eaten);
            Play.Pass(_f, game);
            // The score is checked after only 0.1 s, far sooner than the 2.5 s the star test
            // waits.
            _f.Step(0.1);
            Assert.Equal(stars, new UserDataManager().GetLevelScore(level));
        }

        [Theory]
        [InlineData(0, "restartButton", 0)]
        [InlineData(0, "nextButton", 1)]
        [InlineData(-1, "nextButton", null)] // after the last level: the grid
        public void PopupRestartsOrGoesToTheNextLevel(int level, string button, int? expected)
        {
            var game = Play.Level(_f, level);
            Play.Pass(_f, game);
            _f.Step(1);
            // Both counts are taken before the click. For example, 10 handlers with 4 platforms,
            // followed by a level with 5 platforms, must give 10 - 4 + 5 = 11 handlers afterwards.
            var (handlers, platforms) = _f.Run(() => (LanguageHandlers(), game.Platforms.Count));
            _f.Click(Popup(game, button));
            _f.Step(0.6);
            if (expected == null)
            {
                // With no expected level, the next button must bring up the level grid and hide
                // the game screen.
                Assert.True(_f.Run(() => _f.Game.ScreenComponent.FindScreen<LevelPickerScreen>().IsVisible && !game.IsVisible));
                return;
            }
            _f.Run(() =>
            {
                Assert.True(game.IsVisible);
                // Expected is an index into LevelsManager.Levels, in that sequence's own order.
                Assert.Equal(_f.Game.LevelsManager.Levels.ElementAt(expected.Value).Name, game.CurrentLevel.Name);
                Assert.False(game.LevelEndPopupScreen.IsVisible);
                Assert.Equal(TimerState.Stopped, game.LevelEndTimer.State);
                Assert.Same(Play.Platform(game, ""), Play.Player(game).CurrentPlatform);
                Assert.True(game.Froggy.GetFirstComponent<SpriterComponent>().IsVisible);
                Assert.Equal(handlers - platforms + game.Platforms.Count, LanguageHandlers()); // the old platforms' texts let go
            });
            // A successful jump shows the reloaded level is playable.
            Assert.True(Play.Jump(_f, game, 1));
        }
    }
}
