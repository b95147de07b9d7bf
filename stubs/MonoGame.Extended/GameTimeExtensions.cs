// Stand-in for MonoGame.Extended (not served here): GameTime helpers.
using Microsoft.Xna.Framework;

namespace MonoGame.Extended;

public static class GameTimeExtensions
{
    public static float GetElapsedSeconds(this GameTime gameTime) => (float)gameTime.ElapsedGameTime.TotalSeconds;
}
