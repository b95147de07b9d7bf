/*
 * Loads the level list lazily. The first read of Levels opens levels.json under the content root
 * and deserializes it, and later reads reuse that array.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Froggy.Common;
using Microsoft.Xna.Framework;

namespace Froggy.Android.Managers
{
    /// <summary>
    ///     Уровни игры из файла Levels/levels.json в содержимом игры
    /// </summary>
    public class LevelsManager
    {
        private readonly FroggyGame _game;
        private LevelInfo[] _levels;

        public LevelsManager(UserDataManager userData, FroggyGame game)
        {
            _game = game;
        }

        public IEnumerable<LevelInfo> Levels => _levels ?? (_levels = Load());

        private LevelInfo[] Load()
        {
            using (var stream = TitleContainer.OpenStream(Path.Combine(_game.Content.RootDirectory, "Levels", "levels.json")))
            {
                // IncludeFields lets public fields bind as well as properties; a missing or
                // malformed file throws on that first read.
                return JsonSerializer.Deserialize<LevelInfo[]>(stream, new JsonSerializerOptions { IncludeFields = true });
            }
        }
    }
}
