/*
 * Opens the main menu through the shared fixture, then checks that the level picker stays hidden,
 * the logo has a texture, each of the three buttons has scaled up from zero and music is playing.
 */
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Froggy.Tests
{
    [Collection("game")]
    public class MainMenuTests
    {
        private readonly GameFixture _fixture;

        public MainMenuTests(GameFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void StartShowsTheMainMenuWithItsButtonsBubblingIn()
        {
            var menu = _fixture.Open<MainMenuScreen>();
            // Two seconds leaves time for the buttons to grow from zero scale before they are
            // checked.
            _fixture.Step(2);
            _fixture.Run(() =>
            {
                Assert.True(menu.IsVisible);
                Assert.False(_fixture.Game.ScreenComponent.FindScreen<LevelPickerScreen>().IsVisible);
                Assert.NotNull(menu.Logo.GetFirstComponent<SpriteComponent>().TextureRegion.Texture);
                foreach (var button in new[] { menu.StartButton, menu.SettingsButton, menu.PuzzleGameButton })
                {
                    Assert.NotEqual(Vector2.Zero, button.Entity.GetFirstComponent<SpriteComponent>().Scale);
                }
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            });
        }
    }
}
