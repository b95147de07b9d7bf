using System;
using System.Linq;
using Froggy.Android.Entities.Components;
using Froggy.Android.Entities.Components.Debug;
using Froggy.Android.Entities.Systems;
using Microsoft.Xna.Framework;
using Xunit;

namespace Froggy.Tests
{
    [Collection("game")]
    public class DebugOverlayTests
    {
        private readonly GameFixture _f;

        public DebugOverlayTests(GameFixture fixture)
        {
            _f = fixture;
        }

        /// <summary>
        /// Under a debugger EntityComponentSystem.Initialize adds a DebugOverlaySystem and a DebugOverlay (the test runs
        /// without one): the same two, built on the in-game entities, draw hit boxes, positions, names and a watch.
        /// </summary>
        [Fact]
        public void DebugOverlayDrawsTheInGameEntitiesAndWatches()
        {
            var game = Play.Level(_f);
            _f.Run(() =>
            {
                // A fixed GameTime (one second in, one frame elapsed), so what is drawn does not
                // depend on how far the fixture's clock has run.
                var time = new GameTime(TimeSpan.FromSeconds(1), GameFixture.FrameTime);
                var system = new DebugOverlaySystem(game.EntityComponentSystem);
                var overlay = new DebugOverlay(_f.Game) { Visible = true };
                overlay.Watch("Jump", Play.Player(game), nameof(PlayerComponent.JumpTime));
                overlay.Update(time);
                // Each draw call on its own must leave more than 1000 non-transparent pixels on
                // the cleared target, so a draw that puts nothing on screen fails.
                foreach (var draw in new Action<GameTime>[] { system.Draw, overlay.Draw })
                    Assert.True(_f.Render(draw).Count(x => x.A > 0) > 1000);
            });
        }
    }
}
