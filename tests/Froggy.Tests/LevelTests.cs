/*
 * Plays the first level as a player would, through a shared GameFixture, and checks what taps on
 * platforms, taps on flies, the help button and a held back button do to the level. The Play
 * helpers start a level from the picker's button and wrap a tap on a numbered platform. The tests
 * chain these helpers with fixture steps and read game state back inside Run. Tests that change
 * the hints setting put the old value back in finally, because user data outlives each test.
 */
using System;
using System.Linq;
using Froggy.Android;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Entities.Systems;
using Froggy.Android.Managers;
using Froggy.Android.Screens;
using Froggy.Android.Screens.GUI;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Timers;
using Xunit;

namespace Froggy.Tests
{
    /// <summary>Playing a level as a player does: the picker's button, taps on platforms, flies and the in-game buttons.</summary>
    internal static class Play
    {
        /// <summary>Starts a level with its button in the picker (index into levels.json; negative: from the end).</summary>
        public static InGameScreen Level(GameFixture f, int index = 0)
        {
            var levels = f.Run(() => f.Game.LevelsManager.Levels.ToArray());
            var picker = f.Open<LevelPickerScreen>(0.6);
            // Wraps the index round the level list. With five levels, -1 gives (-1 + 5) % 5 = 4,
            // the last level. It only holds for indexes from minus the level count upward.
            var name = levels[(index + levels.Length) % levels.Length].Name;
            f.Click(f.Run(() => picker.EntityComponentSystem.Entities.GetEntityByName("LevelButton_" + name)));
            var game = f.Screen<InGameScreen>();
            // The level counts as started once the screen is shown and no fade transition remains;
            // the assert fails if that takes more than two seconds.
            Assert.True(f.StepUntil(() => game.IsVisible && game.FadeTransition == ScreenTransition.None, 2));
            return game;
        }

        /// <summary>The platform with the caption; the start platform has none ("").</summary>
        public static Entity Platform(InGameScreen game, string caption) =>
            game.Platforms.Single(p => (p.GetFirstComponent<TextStringComponent>().Text ?? "") == caption);

        public static PlayerComponent Player(InGameScreen game) => game.Froggy.GetFirstComponent<PlayerComponent>();

        /// <summary>
        /// Reports whether, within 1.5 s, the frog has landed on the tapped platform: JumpTime back
        /// at 1 and CurrentPlatform equal to it. A refused tap gives false after the wait, not an
        /// exception.
        /// </summary>
        public static bool Jump(GameFixture f, InGameScreen game, int number)
        {
            var target = f.Run(() => Platform(game, number.ToString()));
            f.Click(target);
            return f.StepUntil(() => Player(game).JumpTime == 1 && Player(game).CurrentPlatform == target, 1.5);
        }

        /// <summary>Jumps over every number in order, then waits for the level-end popup.</summary>
        public static void Pass(GameFixture f, InGameScreen game)
        {
            // Counts on captions 1 to Count - 1 plus the start platform, which has no caption.
            for (var i = 1; i < game.Platforms.Count; i++)
                Assert.True(Jump(f, game, i));
            Assert.True(f.StepUntil(() => game.LevelEndPopupScreen.IsVisible, 11));
        }

        /// <summary>
        /// With hint set, the entity's last blink animator is read instead of its first.
        /// </summary>
        public static bool Blinks(Entity entity, bool hint = false)
        {
            var blink = hint ? entity.Components.OfType<ColorBlinkAnimatorComponent>().Last() : entity.GetFirstComponent<ColorBlinkAnimatorComponent>();
            return blink.Timer.State == TimerState.Started;
        }
    }

    [Collection("game")]
    public class LevelTests
    {
        private readonly GameFixture _f;

        public LevelTests(GameFixture fixture)
        {
            _f = fixture;
        }

        [Fact]
        public void OnlyTheNextNumberJumpsAndLandingOnTheLastPassesTheLevel()
        {
            var game = Play.Level(_f);
            var two = _f.Run(() => Play.Platform(game, "2"));
            // From the start platform a tap on 2 is refused: the frog stays put, JumpTime stays 1
            // and platform 2 blinks.
            _f.Click(two);
            _f.Run(() =>
            {
                Assert.Same(Play.Platform(game, ""), Play.Player(game).CurrentPlatform);
                Assert.Equal(1, Play.Player(game).JumpTime);
                Assert.True(Play.Blinks(two));
            });

            // The last platform's index is its number; the loop stops one short so the final jump
            // is checked on its own.
            var last = _f.Run(() => game.Platforms.Count - 1);
            for (var i = 1; i < last; i++)
                Assert.True(Play.Jump(_f, game, i));
            _f.Run(() => Assert.All(game.Platforms.Skip(1).Take(last - 1), x => Assert.True(x.GetFirstComponent<TracePointComponent>().IsVisible)));
            var solution = _f.Run(() => game.Solution.GetComponentByTagName("Solution"));
            // Each fly's distance to the picture before the win, to show afterwards that it moved
            // away.
            var fliesBefore = _f.Run(() => game.Flies.Select(x => Vector2.Distance(x.GetFirstComponent<SpriterComponent>().Position, game.Solution.Position)).ToArray());
            Assert.Equal(Vector2.Zero, solution.Scale);

            Assert.True(Play.Jump(_f, game, last));
            // 0.2 s after the last landing the win has begun: GUI hidden, a flash running, the
            // frog hidden and every fly flying away.
            _f.Step(0.2);
            _f.Run(() =>
            {
                Assert.False(game.GuiLayer.Visible);
                Assert.True(game.FlashLevel > 0);
                Assert.False(game.Froggy.GetFirstComponent<SpriterComponent>().IsVisible);
                Assert.All(game.Flies, x => Assert.True(x.GetFirstComponent<FlyAwayComponent>().IsEnabled));
            });
            // the trace fades out over two seconds from the last landing: still drawn now
            Assert.True(_f.Render(game.EntityComponentSystem.GetSystem<TraceSystem>().Draw).Count(x => x.B > 0) > 1000);
            _f.Step(1);
            _f.Run(() =>
            {
                Assert.True(solution.Scale.X > 0.5f, "the picture bubbles in");
                Assert.All(game.Platforms, x => Assert.True(x.GetFirstComponent<SpriteComponent>().Alpha < 0.01f));
                var fliesAfter = game.Flies.Select(x => Vector2.Distance(x.GetFirstComponent<SpriterComponent>().Position, game.Solution.Position));
                // Pairs new distance (First) with old (Second): a fly 120 away before must be more
                // than 170 away now.
                Assert.All(fliesAfter.Zip(fliesBefore), d => Assert.True(d.First > d.Second + 50));
                Assert.False(game.LevelEndPopupScreen.IsVisible);
            });
            Assert.True(_f.StepUntil(() => game.LevelEndPopupScreen.IsVisible, 10));
        }

        [Theory]
        [InlineData("")]  // back to the start
        [InlineData("1")] // the platform the frog stands on
        [InlineData("3")] // skipping a number
        public void FromPlatformOneOnlyTwoJumps(string caption)
        {
            var game = Play.Level(_f);
            Assert.True(Play.Jump(_f, game, 1));
            // The refused tap leaves JumpTime at 1 and makes the tapped platform blink; the jump
            // to 2 afterwards still works.
            _f.Click(_f.Run(() => Play.Platform(game, caption)));
            _f.Run(() =>
            {
                Assert.Equal(1, Play.Player(game).JumpTime);
                Assert.True(Play.Blinks(Play.Platform(game, caption)));
            });
            Assert.True(Play.Jump(_f, game, 2));
        }

        [Fact]
        public void TappingAFlyInReachEatsItAndOneBelowReachBlinks()
        {
            var game = Play.Level(_f);
            var flies = _f.Run(() => game.Flies.ToArray());
            _f.Run(() =>
            {
                var frog = game.Froggy.GetFirstComponent<SpriterComponent>().Position;
                // Fly 0 is put about 141 units from the frog (100, -100) and fly 1 about 162 units
                // away (60, 150).
                flies[0].GetFirstComponent<FlyMovingBehaviorComponent>().InitialOffset = frog + new Vector2(100, -100);
                flies[1].GetFirstComponent<FlyMovingBehaviorComponent>().InitialOffset = frog + new Vector2(60, 150);
            });
            _f.Step(0.1);

            // Tapping the fly out of reach only makes it blink; the frog gets no target.
            _f.Click(flies[1]);
            _f.Run(() =>
            {
                Assert.True(Play.Blinks(flies[1]));
                Assert.Null(game.Froggy.GetFirstComponent<FlyCatchComponent>().TargetFly);
            });

            // The fly in reach is eaten: the frog chews within a second, fly 0 is hidden and fly 1
            // is not.
            _f.Click(flies[0]);
            Assert.True(_f.StepUntil(() => game.Froggy.GetFirstComponent<SpriterComponent>().Animator.CurrentAnimation.Name == "Chewing", 1));
            _f.Run(() =>
            {
                Assert.False(flies[0].GetFirstComponent<SpriterComponent>().IsVisible);
                Assert.True(flies[1].GetFirstComponent<SpriterComponent>().IsVisible);
            });
        }

        [Fact]
        public void HelpMakesTheNextPlatformBlinkAndBounce()
        {
            var old = FroggyGame.UserData.GetHintsSetting();
            FroggyGame.UserData.SetHintsSetting(Hints.Three);
            try
            {
                var game = Play.Level(_f);
                // The hint points only at platform 1: its hint blink and its vertical bounce run,
                // and no other platform has a hint blink.
                _f.Click(game.GuiLayer.HelpButton);
                _f.Run(() =>
                {
                    var one = Play.Platform(game, "1");
                    Assert.True(Play.Blinks(one, hint: true));
                    Assert.True(one.GetFirstComponent<BounceAnimatorComponent>().TweenerScaleY.Running);
                    Assert.All(game.Platforms.Where(x => x != one), x => Assert.False(Play.Blinks(x, hint: true)));
                });
            }
            finally
            {
                FroggyGame.UserData.SetHintsSetting(old);
            }
        }

        [Theory]
        [InlineData(Hints.NoHelp, 0)]
        [InlineData(Hints.Single, 1)]
        [InlineData(Hints.Three, 3)]
        [InlineData(Hints.Unlimited, 4)]
        public void HintsGivenOnTheWayAreLimitedBySetting(Hints setting, int expected)
        {
            var old = FroggyGame.UserData.GetHintsSetting();
            FroggyGame.UserData.SetHintsSetting(setting);
            try
            {
                var game = Play.Level(_f);
                var button = game.GuiLayer.HelpButton;
                bool Offered() => _f.Run(() => button.GetFirstComponent<SpriteComponent>().IsVisible && button.GetFirstComponent<MouseListenerComponent>().IsEnabled);
                var given = 0;
                // Asks for help before each of the first four jumps and counts a hint only when
                // platform i blinks, so the level needs four numbered platforms. The lambda runs
                // inside the same iteration, so i is still current.
                for (var i = 1; i <= 4; i++)
                {
                    if (Offered())
                    {
                        _f.Click(button);
                        given += _f.Run(() => Play.Blinks(Play.Platform(game, i.ToString()), hint: true)) ? 1 : 0;
                    }
                    Assert.True(Play.Jump(_f, game, i));
                }
                // Unlimited gives a hint on all four jumps and stays offered; the other settings
                // stop at their limit.
                Assert.Equal(expected, given);
                Assert.Equal(setting == Hints.Unlimited, Offered());
            }
            finally
            {
                FroggyGame.UserData.SetHintsSetting(old);
            }
        }

        [Fact]
        public void HoldingBackFor700MsReturnsToThePicker()
        {
            var game = Play.Level(_f);
            var back = game.GuiLayer.BackToMenuButton;
            // A 0.5 s press is too short: the level is still shown.
            _f.Press(back, 0.5);
            _f.Step(0.6);
            Assert.True(_f.Run(() => game.IsVisible));
            // Two separate 0.5 s touches do not add up; the hold count is back at 0.
            _f.Touch(back, 0.5);
            _f.Touch(back, 0.5);
            _f.Step(0.6);
            Assert.True(_f.Run(() => game.IsVisible && back.GetFirstComponent<TouchListenerComponent>().Holded == 0));

            // A 0.8 s press leaves the level for the picker within 0.6 s.
            _f.Press(back, 0.8);
            var picker = _f.Screen<LevelPickerScreen>();
            Assert.True(_f.StepUntil(() => picker.IsVisible && !game.IsVisible, 0.6));
        }
    }
}
