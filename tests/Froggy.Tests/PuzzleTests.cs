/*
 * Drives the picture puzzle from its picker: choosing a size and picture, shuffling, turning tiles
 * by taps and the win. Start opens the 3x4 game on the first picture. Shuffled waits for the
 * shuffle timer to finish with no tile still turning. The Tiles, Turning and Degrees helpers read
 * every tile's state in between.
 */
using System;
using System.Linq;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Timers;
using Xunit;

namespace Froggy.Tests
{
    [Collection("game")]
    public class PuzzleTests
    {
        private readonly GameFixture _f;

        public PuzzleTests(GameFixture fixture)
        {
            _f = fixture;
        }

        private static Entity Get(PuzzlePickerScreen picker, string name) => picker.EntityComponentSystem.Entities.GetEntityByName(name);

        private static PuzzlePartComponent[] Tiles(PuzzleGame puzzle) =>
            puzzle.Card.Parts.Cast<Entity>().Select(x => x.GetFirstComponent<PuzzlePartComponent>()).ToArray();

        /// <summary>
        /// A tile is busy while it has a timer or rotations still pending.
        /// </summary>
        private static bool Turning(PuzzleGame puzzle) => Tiles(puzzle).Any(x => x.Timer != null || x.Rotations != 0);

        /// <summary>
        /// The angle is rounded but not reduced modulo 360, so turns keep adding up (90, 180, 360,
        /// 1080).
        /// </summary>
        private static int Degrees(PuzzlePartComponent tile) =>
            (int)System.Math.Round(MathHelper.ToDegrees(tile.Entity.GetFirstComponent<SpriteComponent>().Rotation));

        /// <summary>Opens the picker, chooses 3x4 and the first picture.</summary>
        private (PuzzlePickerScreen, PuzzleGame) Start()
        {
            var picker = _f.Open<PuzzlePickerScreen>(0.6);
            _f.Click(_f.Run(() => Get(picker, "diffButton0")));
            _f.Click(_f.Run(() => Get(picker, "PuzzleLevel0")));
            return (picker, _f.Screen<PuzzleGame>());
        }

        private bool Shuffled(PuzzleGame puzzle) => _f.StepUntil(() => puzzle.Timer.State == TimerState.Completed && !Turning(puzzle), 3);

        [Fact]
        public void PickerHighlightsTheChosenDifficultyShowsSixPicturesAndBackReturns()
        {
            var picker = _f.Open<PuzzlePickerScreen>(1);
            var buttons = _f.Run(() => new[] { Get(picker, "diffButton0"), Get(picker, "diffButton1") });
            // Chooses 4x5 and then 3x4, so the picker is left on 3x4; the other button must turn
            // back to white.
            foreach (var (chosen, size) in new[] { (1, new Point(5, 4)), (0, new Point(4, 3)) })
            {
                _f.Click(buttons[chosen]);
                _f.Run(() =>
                {
                    Assert.Equal(size, picker.Difficult);
                    var colors = buttons.Select(x => x.GetFirstComponent<TextStringComponent>().Color).ToArray();
                    Assert.Equal(Color.Yellow, colors[chosen]);
                    Assert.Equal(Color.White, colors[1 - chosen]);
                });
            }
            _f.Run(() =>
            {
                Assert.Equal(new[] { "3x4", "4x5" }, buttons.Select(x => x.GetFirstComponent<TextStringComponent>().Text));
                var pictures = Enumerable.Range(0, 6).Select(i => Get(picker, "PuzzleLevel" + i).GetFirstComponent<SpriteComponent>());
                // PuzzleLevel0 to 5 show the textures Puzzles/1 to 6, fully opaque.
                Assert.Equal(Enumerable.Range(1, 6).Select(i => "Puzzles/" + i), pictures.Select(x => x.TextureRegion.Texture.Name));
                Assert.All(pictures, x => Assert.Equal(1f, x.Alpha));
            });

            _f.Click(picker.BackButton.Entity);
            var menu = _f.Screen<MainMenuScreen>();
            Assert.True(_f.StepUntil(() => menu.IsVisible && !picker.IsVisible, 0.6));
        }

        [Fact]
        public void TilesTurnAQuarterPerTapUntilAllAreUprightThenTheWinFollows()
        {
            var (picker, puzzle) = Start();
            _f.Step(0.3);
            _f.Run(() =>
            {
                Assert.True(puzzle.IsVisible);
                Assert.Equal(0f, Get(picker, "PuzzleLevel0").GetFirstComponent<SpriteComponent>().Alpha);
                var card = puzzle.Card.FullCard.Position;
                // The full card is moving towards (640, 400), nearer to it than where it started.
                Assert.True(Vector2.Distance(card, new Vector2(640, 400)) < Vector2.Distance(puzzle.InitCardPosition, new Vector2(640, 400)));
            });
            Assert.True(Shuffled(puzzle));
            var tiles = _f.Run(() => Tiles(puzzle));
            _f.Run(() =>
            {
                Assert.Equal(12, tiles.Length);
                Assert.False(puzzle.Card.FullCard.GetFirstComponent<SpriteComponent>().IsVisible);
                Assert.Contains(tiles, x => !x.IsRight);
            });

            var tile = _f.Run(() => tiles.First(x => !x.IsRight));
            var before = _f.Run(() => Degrees(tile));
            // One frame-long press turns a tile one quarter: 90 degrees more once it settles.
            _f.Press(tile.Entity, 1 / 60.0);
            Assert.True(_f.StepUntil(() => !Turning(puzzle), 1));
            Assert.Equal(before + 90, _f.Run(() => Degrees(tile)));
            _f.Run(() =>
            {
                // Rotate(2) queues two quarter turns; 60 frames of 0.021 s (1.26 s) let them
                // finish, ending 270 degrees past the starting angle.
                tile.Rotate(2);
                for (var i = 0; i < 60; i++)
                    _f.Game.Frame(TimeSpan.FromSeconds(0.021), false);
            });
            Assert.False(_f.Run(() => Turning(puzzle)));
            Assert.Equal(before + 270, _f.Run(() => Degrees(tile)));

            // Taps the first wrong tile that is not already turning, else waits a frame. It stops
            // when every tile is upright and still, or after 100 rounds.
            for (var i = 0; i < 100 && _f.Run(() => tiles.Any(x => !x.IsRight) || Turning(puzzle)); i++)
            {
                var next = _f.Run(() => tiles.FirstOrDefault(x => !x.IsRight && x.Timer == null));
                if (next != null)
                    _f.Press(next.Entity, 1 / 60.0);
                else
                    _f.Step(1 / 60.0);
            }
            _f.Run(() =>
            {
                Assert.Equal(TimerState.Started, puzzle.WinTimer.State);
                Assert.True(puzzle.Fireworks.GetFirstComponent<ParticleComponent>().IsVisible);
            });
            var upright = _f.Run(() => Degrees(tiles[0]));
            // After the win a tap no longer turns a tile: its angle is the same 0.4 s later.
            _f.Press(tiles[0].Entity, 1 / 60.0);
            _f.Step(0.4);
            Assert.Equal(upright, _f.Run(() => Degrees(tiles[0])));

            _f.Click(puzzle.BackButton.Entity);
            _f.Run(() =>
            {
                Assert.False(puzzle.IsVisible);
                Assert.True(picker.EnableUserInput);
                Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(1f, Get(picker, "PuzzleLevel" + i).GetFirstComponent<SpriteComponent>().Alpha));
                // Leaving the game removes every tile entity and its part component.
                Assert.All(tiles, x => Assert.DoesNotContain(x.Entity, puzzle.EntityComponentSystem.Entities));
                Assert.Empty(puzzle.EntityComponentSystem.Entities.GetComponents<PuzzlePartComponent>());
            });
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(1080, true)] // upright after three whole turns
        [InlineData(270, false)]
        public void ThePuzzleIsWonOnlyWhenEveryTileIsUpright(int lastTileDegrees, bool won)
        {
            var puzzle = Start().Item2;
            Assert.True(Shuffled(puzzle));
            var last = _f.Run(() =>
            {
                var tiles = Tiles(puzzle);
                foreach (var x in tiles)
                    x.Entity.GetFirstComponent<SpriteComponent>().Rotation = 0;
                // Every other tile is set upright, and the last tile one quarter short of the
                // given angle, so one tap brings it there. 0 and 1080 (3 × 360) count as upright;
                // 270 does not.
                tiles.Last().Entity.GetFirstComponent<SpriteComponent>().Rotation = MathHelper.ToRadians(lastTileDegrees - 90);
                return tiles.Last();
            });
            _f.Press(last.Entity, 1 / 60.0);
            Assert.True(_f.StepUntil(() => !Turning(puzzle), 1));
            Assert.Equal(won, _f.Run(() => puzzle.WinTimer.State == TimerState.Started));
        }
    }
}
