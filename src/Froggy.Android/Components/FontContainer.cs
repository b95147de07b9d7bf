/*
 * A game component that loads the main bitmap font from content; MainFont stays null until
 * Initialize has run.
 */
using MonoGame.Extended.BitmapFonts;

namespace Froggy.Android.Components
{
    /// <summary>
    ///     Шрифты игры
    /// </summary>
    public class FontContainer : EngineComponent
    {
        public FontContainer(FroggyGame game) : base(game)
        {
        }

        public BitmapFont MainFont { get; private set; }

        public override void Initialize()
        {
            MainFont = Game.Content.Load<BitmapFont>("Fonts/big-outline");
            base.Initialize();
        }
    }
}
