/*
 * Settings menu with a back button, a language switcher, a hints toggle, and sound and music level
 * buttons. Each setting button reads the current value from UserDataManager, steps it, stores it
 * and then refreshes its own label. Volume levels cycle in steps of 0.25 (0, 0.25, 0.5, 0.75, 1,
 * then back to 0), and the hints setting cycles through the Hints enum. Music changes also set
 * MediaPlayer.Volume at once.
 */
namespace Froggy.Android.Screens
{
    using System;
    using System.Linq;

    using Entities;
    using Entities.Components;
    using Entities.Factories;

    using Localization;

    using Managers;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Media;

    using MonoGame.Extended.Screens;

    public class SettingsScreen : Screens.MenuScreen
    {
        private readonly FroggyGame _game;

        public Screens.GUI.MenuButton BackButton { get; set; }

        public Entity MusicButton { get; set; }

        public Entity SoundButton { get; set; }

        public Entity HelpSwitcher { get; set; }

        public Screens.GUI.LanguageSwitcher LanguageSwitcher { get; set; }

        public SettingsScreen(FroggyGame game)
            : base(game)
        {
            _game = game;
        }

        public override void Reset()
        {
            base.Reset();
            // Both bubble animations replay on every reset; they exist only after LoadContent has
            // run.
            BackButton.Entity.GetFirstComponent<Entities.Components.BubbleAnimatorComponent>().Play();
            LanguageSwitcher.Entity.GetFirstComponent<Entities.Components.BubbleAnimatorComponent>().Play();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            BackgroundImage = _game.Content.Load<Texture2D>("Menu/bg2");

            BackButton = Screens.GUI.MenuButton.Create(
           this,
           EntityComponentSystem.CreateEntity("BackButton"),
           () =>
           {
               ButtonSound.Play(FroggyGame.UserData.GetSoundLevel() * 0.8f, 0.6f, 0);
               BackButton.Entity.GetFirstComponent<Entities.Components.BubbleAnimatorComponent>().Play();

               ScreenManager.FindScreen<SettingsScreen>()
                   .ShowWithTransition<MainMenuScreen>();
           },
           _game.Content.Load<Texture2D>("Menu/back"),
           new Vector2(
               70,
               730),
               _game.UserInputComponent,
               new Entities.Components.BubbleAnimatorComponent(
                   1f,
                   3.6f,
                   FadeInSound,
                   0.6f,
                   0.1f));

            LanguageSwitcher = Screens.GUI.LanguageSwitcher.Create(
                EntityComponentSystem.CreateEntity("LanguageSwitcher"),
                EntityComponentSystem.CreateEntity("LanguageSwitcherText"),
                _game.Content.Load<Texture2D>("Menu/EmptyButton"),
                langs => langs.ToDictionary(x => x, c => _game.Content.Load<Texture2D>("Menu/Lang/" + c)),
                new Vector2(260, 260),
                () =>
                    {
                        // Plays the shared button sound, scaled by the stored sound level.
                        ButtonSound.Play(FroggyGame.UserData.GetSoundLevel() * 0.8f, 0.6f, 0);
                    },
                this);

            HelpSwitcher = Screens.GUI.GuiFactory.CreateButton(
                EntityComponentSystem,
                "HelpSwitcher",
                _game.Content.Load<Texture2D>("Menu/help2"),
                new Vector2(260, 360),
                () =>
                    {
                        Hints hints = _game.UserDataManager.GetHintsSetting();
                        // The step treats Hints as numbered from 0 upward: with three members, 0
                        // and 1 each advance by one and 2 wraps to 0.
                        Hints nextHint = (int)hints + 1 >= Enum.GetValues(typeof(Hints)).Length ? 0 : hints + 1;

                        _game.UserDataManager.SetHintsSetting(nextHint);


                        // The key is built from the enum member's name, for example
                        // "HelpSetting_NoHelp", and it is read back from the store after saving.
                        HelpSwitcher.GetFirstComponent<TextStringComponent>().ResourceStringKey = "HelpSetting_" + _game.UserDataManager.GetHintsSetting();
                    });

            FxFactory.AddBubbleClickAnimation(HelpSwitcher);
            FxFactory.AddOnClickSound(HelpSwitcher, ButtonSound, 0.8f, 0.6f);

            // The label is attached after the button is created; the click handler looks it up
            // only when clicked, so it exists by then.
            HelpSwitcher.AttachComponent(new TextStringComponent
                                             {
                                                 Color = Color.White,
                                                 Alignment = TextAlignment.Left,
                                                 ResourceStringKey = "HelpSetting_" + _game.UserDataManager.GetHintsSetting(),
                                                 Offset = new Vector2(70, -17)
                                             });

            SoundButton = Screens.GUI.GuiFactory.CreateButton(
                EntityComponentSystem,
                "SoundButton",
                _game.Content.Load<Texture2D>("Menu/Button-Sound"),
                new Vector2(260, 460),
                () =>
                    {
                        var sound = _game.UserDataManager.GetSoundLevel();
                        // Levels are multiples of 0.25, so 1 + 0.25 = 1.25 goes above 1 and wraps
                        // to 0, which means off.
                        sound += 0.25f;

                        if (sound > 1)
                        {
                            sound = 0;
                        }

                        _game.UserDataManager.SetSoundLevel(sound);
                        // RefreshText reruns the TextInvoker below so that the label shows the new
                        // level.
                        SoundButton.GetFirstComponent<TextStringComponent>().RefreshText();
                    });

            FxFactory.AddBubbleClickAnimation(SoundButton);
            FxFactory.AddOnClickSound(SoundButton, ButtonSound, 0.8f, 0.6f);

            SoundButton.AttachComponent(new TextStringComponent
                                             {
                                                 Color = Color.White,
                                                 Alignment = TextAlignment.Left,
                                                 Offset = new Vector2(70, -17),
                                                 TextInvoker =
                                                     () =>
                                                     {
                                                         var sound = _game.UserDataManager.GetSoundLevel();
                                                         // A level of 0.5 gives "…: 50%", while 0 shows the
                                                         // localized "SoundOff" text in place of a
                                                         // percentage.
                                                         return ResourceHelper.Localize("SoundButton") + ": " + (sound != 0 ? sound * 100 + "%" : ResourceHelper.Localize("SoundOff"));
                                                     }
                                             });

            // Sets the initial label once at load, since the invoker runs only when asked to.
            SoundButton.GetFirstComponent<TextStringComponent>().RefreshText();

            MusicButton = Screens.GUI.GuiFactory.CreateButton(
                EntityComponentSystem,
                "MusicButton",
                _game.Content.Load<Texture2D>("Menu/Button-Music"),
                new Vector2(260, 560),
                () =>
                    {
                        var music = _game.UserDataManager.GetMusicLevel();
                        // Same 0.25 cycle as the sound button, wrapping from 1 back to 0.
                        music += 0.25f;

                        if (music > 1)
                        {
                            music = 0;
                        }

                        _game.UserDataManager.SetMusicLevel(music);
                        MusicButton.GetFirstComponent<TextStringComponent>().RefreshText();
                        // The new music level is applied to MediaPlayer at once, so the change is
                        // heard straight away.
                        MediaPlayer.Volume = music;

                    });

            FxFactory.AddBubbleClickAnimation(MusicButton);
            FxFactory.AddOnClickSound(MusicButton, ButtonSound, 0.8f, 0.6f);

            MusicButton.AttachComponent(new TextStringComponent
                                             {
                                                 Color = Color.White,
                                                 Alignment = TextAlignment.Left,
                                                 ResourceStringKey = "MusicButton",
                                                 Offset = new Vector2(70, -17),
                                                 TextInvoker =
                                                     () =>
                                                     {
                                                         var music = _game.UserDataManager.GetMusicLevel();
                                                         // The label is built the same way as the sound
                                                         // label, and a level of 0 also shows the "SoundOff"
                                                         // text.
                                                         return ResourceHelper.Localize("MusicButton") + ": " + (music != 0 ? music * 100 + "%" : ResourceHelper.Localize("SoundOff"));
                                                     }
                                             });

            MusicButton.GetFirstComponent<TextStringComponent>().RefreshText();
        }

        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);

        }
    }
}
