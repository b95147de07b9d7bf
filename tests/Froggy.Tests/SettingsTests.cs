/*
 * Checks the settings screen's language, help, sound and music switches, what they save and show,
 * and a text's centring in Japanese. Each test records the language and the three user settings
 * first. Restore brings them back in finally, the language through the switcher itself. Language
 * and texts are read inside the fixture's Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Froggy.Android;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Entities.Systems;
using Froggy.Android.Localization;
using Froggy.Android.Managers;
using Froggy.Android.Screens;
using Froggy.Common.Localization;
using Microsoft.Xna.Framework.Media;
using Xamarin.Forms;
using Xunit;

namespace Froggy.Tests
{
    [Collection("game")]
    public class SettingsTests
    {
        private readonly GameFixture _f;

        public SettingsTests(GameFixture fixture)
        {
            _f = fixture;
        }

        /// <summary>The game's language: the current culture, or its nearest parent that has the game's texts.</summary>
        private static string Current() => DependencyService.Get<ILocalize>().GetCurrentCultureInfo().Name;

        private string Language() => _f.Run(Current);

        private static string Text(Entity entity) => entity.GetFirstComponent<TextStringComponent>().Text;

        /// <summary>Puts the settings a test changes back, the language through the switcher as a player would.</summary>
        private void Restore(string language, Hints hints, float sound, float music) => _f.Run(() =>
        {
            var switcher = _f.Game.ScreenComponent.FindScreen<SettingsScreen>().LanguageSwitcher;
            // Clicks the switcher at most eight times until the culture matches, then asserts it
            // does.
            for (var i = 0; i < 8 && Current() != language; i++)
                switcher.Switch();
            FroggyGame.UserData.SetHintsSetting(hints);
            FroggyGame.UserData.SetSoundLevel(sound);
            FroggyGame.UserData.SetMusicLevel(music);
            MediaPlayer.Volume = music;
            Assert.Equal(language, Current());
        });

        [Fact]
        public void SettingsChangeLanguageHelpSoundAndMusicAndKeepThem()
        {
            var data = FroggyGame.UserData;
            var (language, hints, sound, music) = (Language(), data.GetHintsSetting(), data.GetSoundLevel(), data.GetMusicLevel());
            // Known starting values make each single click below predictable.
            data.SetHintsSetting(Hints.Three);
            data.SetSoundLevel(1);
            data.SetMusicLevel(0.5f);
            try
            {
                var settings = _f.Open<SettingsScreen>(1);
                // One click on each switch: a new language, help Three to Unlimited, sound 1 to
                // off, music 0.5 to 0.75.
                _f.Click(settings.LanguageSwitcher.Entity);
                _f.Click(settings.HelpSwitcher);
                _f.Click(settings.SoundButton);
                _f.Click(settings.MusicButton);
                var chosen = Language();
                Assert.NotEqual(language, chosen);
                _f.Run(() =>
                {
                    Assert.Equal("Menu/Lang/" + chosen, settings.LanguageSwitcher.Entity.GetFirstComponent<SpriteComponent>().TextureRegion.Texture.Name);
                    Assert.Equal(ResourceHelper.Localize("HelpSetting_Unlimited"), Text(settings.HelpSwitcher));
                    Assert.Equal(ResourceHelper.Localize("SoundButton") + ": " + ResourceHelper.Localize("SoundOff"), Text(settings.SoundButton));
                    Assert.Equal(ResourceHelper.Localize("MusicButton") + ": 75%", Text(settings.MusicButton));
                    Assert.Equal(0.75f, MediaPlayer.Volume, 3);
                });
                // A new UserDataManager must read back the values the clicks stored.
                var saved = new UserDataManager();
                Assert.Equal((chosen, Hints.Unlimited, 0f, 0.75f), (saved.UILanguage.Name, saved.GetHintsSetting(), saved.GetSoundLevel(), saved.GetMusicLevel()));

                _f.Click(settings.BackButton.Entity);
                var menu = _f.Screen<MainMenuScreen>();
                Assert.True(_f.StepUntil(() => menu.IsVisible && !settings.IsVisible, 0.6));
                // The menu logo then uses the texture named by the new language's LogoName text.
                _f.Run(() => Assert.Equal(ResourceHelper.Localize("LogoName"), menu.Logo.GetFirstComponent<SpriteComponent>().TextureRegion.Texture.Name));
            }
            finally
            {
                Restore(language, hints, sound, music);
            }
        }

        [Fact]
        public void LanguageSwitcherCyclesEveryLanguageThatHasResources()
        {
            var data = FroggyGame.UserData;
            var (language, hints, sound, music) = (Language(), data.GetHintsSetting(), data.GetSoundLevel(), data.GetMusicLevel());
            try
            {
                var settings = _f.Open<SettingsScreen>(1);
                var seen = new List<string>();
                var texts = new HashSet<string>();
                // Clicks until the starting language comes back, at most eight times.
                do
                {
                    _f.Click(settings.LanguageSwitcher.Entity);
                    seen.Add(Language());
                    texts.Add(_f.Run(() => Text(settings.HelpSwitcher)));
                } while (seen.Last() != language && seen.Count < 8);
                // Exactly these four cultures must appear, and the help text must differ in each.
                Assert.Equal(new[] { "ar", "en", "ja", "zh" }, seen.OrderBy(x => x, StringComparer.Ordinal));
                Assert.Equal(seen.Count, texts.Count);
            }
            finally
            {
                Restore(language, hints, sound, music);
            }
        }

        /// <summary>Japanese texts are drawn with their own font: a centred one (the puzzle picker's 3x4) is centred by that font's width.</summary>
        [Fact]
        public void CentredTextsStayCentredInALanguageWithItsOwnFont()
        {
            var data = FroggyGame.UserData;
            var (language, hints, sound, music) = (Language(), data.GetHintsSetting(), data.GetSoundLevel(), data.GetMusicLevel());
            try
            {
                Restore("ja", hints, sound, music);
                var picker = _f.Open<PuzzlePickerScreen>(1);
                // Hides every other visible text so only the 3x4 label is drawn; they are shown
                // again after the render.
                var (label, others) = _f.Run(() =>
                {
                    var texts = picker.EntityComponentSystem.Entities.GetComponents<TextStringComponent>();
                    var chosen = picker.EntityComponentSystem.Entities.GetEntityByName("diffButton0").GetFirstComponent<TextStringComponent>();
                    var shown = texts.Where(x => x != chosen && x.IsVisible).ToArray();
                    foreach (var x in shown)
                        x.IsVisible = false;
                    return (chosen, shown);
                });
                var pixels = _f.Render(picker.EntityComponentSystem.GetSystem<TextSystem>().Draw);
                _f.Run(() => Array.ForEach(others, x => x.IsVisible = true));
                // Takes pixel index % 1280 as the column of each drawn pixel, so the render is
                // read as rows 1280 wide.
                var columns = pixels.Select((c, i) => (c, i % 1280)).Where(x => x.c.A > 0).Select(x => x.Item2).ToArray();
                var centre = (label.PositionComponent.Position + label.Offset).X;
                // The midpoint of the outermost drawn columns must lie within 2 of the label's
                // centre; columns 600 to 680 give 640.
                Assert.InRange((columns.Min() + columns.Max()) / 2f, centre - 2, centre + 2);
            }
            finally
            {
                Restore(language, hints, sound, music);
            }
        }

        [Fact]
        public void HelpSettingCyclesItsFourValuesAndWrapsRound()
        {
            var data = FroggyGame.UserData;
            var (language, hints, sound, music) = (Language(), data.GetHintsSetting(), data.GetSoundLevel(), data.GetMusicLevel());
            data.SetHintsSetting(Hints.Single);
            try
            {
                var settings = _f.Open<SettingsScreen>(1);
                var seen = new List<Hints>();
                for (var i = 0; i < 4; i++)
                {
                    _f.Click(settings.HelpSwitcher);
                    seen.Add(data.GetHintsSetting());
                }
                // From Single, four clicks visit Three, Unlimited, NoHelp and back to Single.
                Assert.Equal(new[] { Hints.Three, Hints.Unlimited, Hints.NoHelp, Hints.Single }, seen);
                Assert.Equal(_f.Run(() => ResourceHelper.Localize("HelpSetting_Single")), _f.Run(() => Text(settings.HelpSwitcher)));
            }
            finally
            {
                Restore(language, hints, sound, music);
            }
        }

        [Theory]
        [InlineData("SoundButton", 0.75f, 1f)]
        [InlineData("SoundButton", 0f, 0.25f)]
        [InlineData("MusicButton", 1f, 0f)]
        public void SoundAndMusicStepBy25PercentAndThenOff(string button, float from, float to)
        {
            var data = FroggyGame.UserData;
            var (language, hints, sound, music) = (Language(), data.GetHintsSetting(), data.GetSoundLevel(), data.GetMusicLevel());
            var isMusic = button == "MusicButton";
            // Sets only the level under test before the screen opens.
            if (isMusic) data.SetMusicLevel(from); else data.SetSoundLevel(from);
            try
            {
                var settings = _f.Open<SettingsScreen>(1);
                _f.Click(_f.Run(() => settings.EntityComponentSystem.Entities.GetEntityByName(button)));
                // 0.75 goes to 1, 0 to 0.25, and a full 1 wraps to 0; music also sets the player
                // volume to within three decimals.
                Assert.Equal(to, isMusic ? data.GetMusicLevel() : data.GetSoundLevel());
                if (isMusic)
                    Assert.Equal(to, _f.Run(() => MediaPlayer.Volume), 3);
            }
            finally
            {
                Restore(language, hints, sound, music);
            }
        }
    }
}
