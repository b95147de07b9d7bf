/*
 * Keeps the player's settings and per-level scores as string pairs in memory, filled once from a
 * text file in local application data. Each typed getter parses the stored text or falls back to a
 * default when the key is absent. Each setter that changes a value rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Froggy.Android.Managers
{
    /// <summary>
    ///     Настройки и очки игрока: файл в локальных данных пользователя, строки "ключ=значение"
    /// </summary>
    public class UserDataManager
    {
        private const string ScorePrefix = "Score.";
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public UserDataManager()
        {
            _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Froggy", "userdata.txt");
            if (!File.Exists(_path))
                return;
            // Lines without '=' are skipped. Each line splits at its first '=', so a value may
            // contain '=' but a key cannot, and a later duplicate key overwrites an earlier one.
            // For example, "Score.Pond=42" gives the key "Score.Pond" and the value "42".
            foreach (var line in File.ReadAllLines(_path).Where(x => x.Contains('=')))
            {
                var separator = line.IndexOf('=');
                _values[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
        }

        public CultureInfo UILanguage
        {
            get => new CultureInfo(Get("UILanguage", "en"));
            set => Set("UILanguage", value.Name);
        }

        /// <summary>
        /// Parsing and formatting with the invariant culture keep "0.5" readable whatever the
        /// device locale is.
        /// </summary>
        public float GetSoundLevel() => float.Parse(Get("SoundLevel", "1"), CultureInfo.InvariantCulture);

        public void SetSoundLevel(float level) => Set("SoundLevel", level.ToString(CultureInfo.InvariantCulture));

        public float GetMusicLevel() => float.Parse(Get("MusicLevel", "1"), CultureInfo.InvariantCulture);

        public void SetMusicLevel(float level) => Set("MusicLevel", level.ToString(CultureInfo.InvariantCulture));

        public Hints GetHintsSetting() => (Hints)Enum.Parse(typeof(Hints), Get("Hints", Hints.Three.ToString()));

        public void SetHintsSetting(Hints hints) => Set("Hints", hints.ToString());

        public int GetLevelScore(string levelName) => int.Parse(Get(ScorePrefix + levelName, "0"), CultureInfo.InvariantCulture);

        public void SetLevelScore(string levelName, int score) => Set(ScorePrefix + levelName, score.ToString(CultureInfo.InvariantCulture));

        private string Get(string key, string defaultValue)
        {
            return _values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        private void Set(string key, string value)
        {
            // An unchanged value returns early, so the file is not rewritten. Otherwise the folder
            // is created if needed and all pairs are written out, not only the changed one.
            if (_values.TryGetValue(key, out var old) && old == value)
                return;
            _values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllLines(_path, _values.Select(x => x.Key + "=" + x.Value));
        }
    }
}
