/*
 * The first test saves a score of 2 on the last level, opens the main menu, clicks Start and reads
 * the grid. Its buttons, read row by row, must follow the levels sorted by jump-point count, be
 * numbered from 1, and show that score as stars; Back must return to the menu. The finally block
 * puts the old score back because all tests share one game and one data folder. The second test
 * checks the shipped levels' names, jump points and pictures.
 */
using System.Linq;
using Froggy.Android;
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Froggy.Tests
{
    [Collection("game")]
    public class LevelPickerTests
    {
        private readonly GameFixture _f;

        public LevelPickerTests(GameFixture fixture)
        {
            _f = fixture;
        }

        [Fact]
        public void StartOpensTheGridSortedByJumpPointsWithSavedStarsAndBackReturns()
        {
            var level = _f.Run(() => _f.Game.LevelsManager.Levels.Last().Name);
            var old = FroggyGame.UserData.GetLevelScore(level);
            FroggyGame.UserData.SetLevelScore(level, 2);
            try
            {
                var menu = _f.Open<MainMenuScreen>(1);
                var picker = _f.Screen<LevelPickerScreen>();
                _f.Click(menu.StartButton.Entity);
                Assert.True(_f.StepUntil(() => picker.IsVisible && !menu.IsVisible, 0.6));
                _f.Run(() =>
                {
                    // Sorting by Y and then X reads the grid row by row, left to right.
                    var buttons = picker.EntityComponentSystem.Entities.Where(x => x.Name.StartsWith("LevelButton_"))
                        .OrderBy(x => x.Position.Y).ThenBy(x => x.Position.X).ToArray();
                    // LINQ's OrderBy is stable, so levels with equal jump-point counts keep their
                    // LevelsManager order; counts 3, 5, 4 give buttons in the order 3, 4, 5.
                    var levels = _f.Game.LevelsManager.Levels.OrderBy(x => x.JumpPoints.Count());
                    Assert.Equal(levels.Select(x => "LevelButton_" + x.Name), buttons.Select(x => x.Name));
                    Assert.Equal(Enumerable.Range(1, buttons.Length).Select(x => x.ToString()), buttons.Select(x => x.GetFirstComponent<TextStringComponent>().Text));

                    var stars = buttons.Single(x => x.Name == "LevelButton_" + level).Components.OfType<SpriteComponent>()
                        .Where(x => x.Tag == "star").Select(x => x.Color == Color.White);
                    // A saved score of 2 lights the first two stars and leaves the third unlit.
                    Assert.Equal(new[] { true, true, false }, stars);
                });

                _f.Click(picker.BackButton.Entity);
                Assert.True(_f.StepUntil(() => menu.IsVisible && !picker.IsVisible, 0.6));
            }
            finally
            {
                FroggyGame.UserData.SetLevelScore(level, old);
            }
        }

        [Fact]
        public void ShippedLevelsHaveThreeJumpPointsOrMoreAndTheirPicturesLoad()
        {
            _f.Run(() =>
            {
                var levels = _f.Game.LevelsManager.Levels.ToArray();
                // Exactly four distinct level names must ship.
                Assert.Equal(4, levels.Select(x => x.Name).Distinct().Count());
                Assert.All(levels, level =>
                {
                    Assert.True(level.JumpPoints.Count() >= 3, level.Name);
                    // No two jump points of a level may share a position.
                    Assert.Equal(level.JumpPoints.Count(), level.JumpPoints.Select(x => x.Position).Distinct().Count());
                    // ContentManager.Load throws on a missing asset, so each background, result
                    // image and its _flash variant must exist.
                    foreach (var asset in new[] { level.Background, level.Result.Image, level.Result.Image + "_flash" })
                        Assert.NotNull(_f.Game.Content.Load<Texture2D>(asset));
                });
            });
        }
    }
}
