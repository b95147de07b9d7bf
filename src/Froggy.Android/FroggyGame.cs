/*
 * Runs the game: the constructor wires the shared user data into a levels manager, applies the
 * saved UI language and configures a full-screen landscape device. Initialize adds the font,
 * screen, camera and input components, registers six screens, then allocates an offscreen render
 * target sized to the preferred back buffer. Each frame the components draw into that target,
 * which is then stretched onto the screen through the camera's viewport adapter and its scale
 * matrix. LoadContent starts the looping theme music at the volume stored in user data.
 */
using Froggy.Android.Components;
using Froggy.Android.Managers;
using Froggy.Android.Screens;
using Froggy.Common.Localization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended.Screens;
using Xamarin.Forms;

namespace Froggy.Android
{
    public class FroggyGame : Game
    {
        /// <summary>
        /// Static, so every FroggyGame instance and any code reaching FroggyGame.UserData shares
        /// one UserDataManager; the instance property below returns this same object.
        /// </summary>
        public static UserDataManager UserData { get; } = new UserDataManager();

        public static Song BackgroundMusic { get; set; }

        private readonly GraphicsDeviceManager _graphicsDeviceManager;


        public UserDataManager UserDataManager => UserData;

        public LevelsManager LevelsManager { get; }
        public SpriteBatch MainSpriteBatch { get; private set; }

        public FontContainer Fonts { get; private set; }

        public CameraComponent CameraComponent { get; private set; }

        public ScreenComponent ScreenComponent { get; private set; }

        public UserInputComponent UserInputComponent { get; private set; }

        private RenderTarget2D _renderTarget;

        public FroggyGame()
        {
            // Created first in the constructor, from the shared user data and this game.
            LevelsManager = new LevelsManager(UserDataManager, this);

            var localize = DependencyService.Get<ILocalize>();
            localize.GetCurrentCultureInfo();
            localize.SetLocale(UserDataManager.UILanguage);
            // Keeps the stored UI language in step when the locale changes at runtime, by reading
            // the current culture back into user data.
            localize.LanguageChanged += (sender, args) =>
            {
                UserDataManager.UILanguage = localize.GetCurrentCultureInfo();
            };
            _graphicsDeviceManager = new GraphicsDeviceManager(this);
            _graphicsDeviceManager.GraphicsProfile = GraphicsProfile.HiDef;
            _graphicsDeviceManager.IsFullScreen = true;
            _graphicsDeviceManager.SynchronizeWithVerticalRetrace = false;
            _graphicsDeviceManager.SupportedOrientations = DisplayOrientation.LandscapeLeft |
                                                           DisplayOrientation.LandscapeRight;
            _graphicsDeviceManager.PreparingDeviceSettings += (sender, args) =>
            {
            };

            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // Components are added before base.Initialize so the base call initializes them along
            // with the game.
            Components.Add(Fonts = new FontContainer(this));
            Components.Add(ScreenComponent = new ScreenComponent(this));
            Components.Add(CameraComponent = new CameraComponent(this));
            Components.Add(UserInputComponent = new UserInputComponent(this));


            var main = new MainMenuScreen(this);
            // Only the main menu is reset before registration, and it is registered first.
            main.Reset();

            ScreenComponent.Register(main);
            ScreenComponent.Register(new LevelPickerScreen(this));
            ScreenComponent.Register(new SettingsScreen(this));
            ScreenComponent.Register(new InGameScreen(this));
            ScreenComponent.Register(new PuzzlePickerScreen(this));
            ScreenComponent.Register(new PuzzleGame(this));

            // Built here because the graphics device exists by Initialize; no mipmaps or depth
            // buffer, multisample count 2, and contents are discarded when the target is rebound.
            _renderTarget = new RenderTarget2D(_graphicsDeviceManager.GraphicsDevice,
                _graphicsDeviceManager.PreferredBackBufferWidth,
                _graphicsDeviceManager.PreferredBackBufferHeight, false,
                _graphicsDeviceManager.PreferredBackBufferFormat,
                DepthFormat.None, 2,
                RenderTargetUsage.DiscardContents, true);
            DependencyService.Get<ILocalize>().SetLocale(UserDataManager.UILanguage);
            base.Initialize();

            // Sent to HockeyApp once initialization has finished.
            HockeyApp.MetricsManager.TrackEvent("Game started");
        }

        protected override void LoadContent()
        {

            MainSpriteBatch = new SpriteBatch(GraphicsDevice);

            BackgroundMusic = Content.Load<Song>("Music/FroggyMainTheme");
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(BackgroundMusic);
            // Volume comes from the saved music level and is applied after playback starts.
            MediaPlayer.Volume = UserDataManager.GetMusicLevel();
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.GreenYellow);
            // Everything base.Draw renders, that is every drawable component, lands in the
            // offscreen target instead of the back buffer.
            GraphicsDevice.SetRenderTarget(_renderTarget);
            GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.CornflowerBlue);
            base.Draw(gameTime);

            GraphicsDevice.SetRenderTarget(null);
            // Reset after unbinding the target so the scale matrix and bounding rectangle are
            // taken from the screen viewport.
            CameraComponent.ViewportAdapter.Reset();
            MainSpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearClamp,
                DepthStencilState.Default, RasterizerState.CullNone, null,
                CameraComponent.ViewportAdapter.GetScaleMatrix());
            // The whole offscreen frame is drawn once, untinted, into the adapter's bounding
            // rectangle under its scale matrix.
            MainSpriteBatch.Draw(_renderTarget, CameraComponent.ViewportAdapter.BoundingRectangle,
                Microsoft.Xna.Framework.Color.White);
            MainSpriteBatch.End();
        }
    }
}
