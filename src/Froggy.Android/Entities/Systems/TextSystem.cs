/*
 * Draws TextStringComponents through its own sprite batch. Initialize loads two bitmap fonts keyed
 * by GameFont and three sprite fonts keyed by two-letter language codes. Each Draw reads the
 * current culture's language. If it has an override font, Main-font texts are drawn with that font
 * and a black outline, and other fonts go through CommonTextDraw. Otherwise every text uses its
 * bitmap font. Centered texts are shifted left by half their measured width.
 */
using System;
using System.Collections.Generic;
using Froggy.Android.Entities.Components;
using Froggy.Common.Localization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.BitmapFonts;
using MonoGame.Extended.ViewportAdapters;
using Xamarin.Forms;
using Color = Microsoft.Xna.Framework.Color;

namespace Froggy.Android.Entities.Systems
{
  public class TextSystem : ComponentSystem
  {
    /// <summary>
    /// Only Main and BigNumbers are loaded, so any other GameFont would fail its dictionary lookup
    /// in Draw.
    /// </summary>
    readonly Dictionary<GameFont, BitmapFont> _fonts = new Dictionary<GameFont, BitmapFont>();
    readonly Dictionary<string, SpriteFont> _fontsLangOverride = new Dictionary<string, SpriteFont>();

    readonly SpriteBatch _spriteBatch;
    readonly ViewportAdapter _viewportAdapter;

    public override void Initialize()
    {
      // Dictionary.Add throws on a duplicate key, so a second Initialize without this guard would
      // throw.
      if (Initialized)
      {
        return;
      }

      // Load bitmapfont
      _fonts.Add(GameFont.Main, Game.Content.Load<BitmapFont>("Fonts/big-outline"));
      _fonts.Add(GameFont.BigNumbers, Game.Content.Load<BitmapFont>("Fonts/bignums"));

      // cn,ja,ar text override
      _fontsLangOverride.Add("zh", Game.Content.Load<SpriteFont>("Fonts/cn"));
      _fontsLangOverride.Add("ja", Game.Content.Load<SpriteFont>("Fonts/ja"));
      _fontsLangOverride.Add("ar", Game.Content.Load<SpriteFont>("Fonts/ar"));

      Initialized = true;
      base.Initialize(); 
    }

    public bool Initialized
    {
      get;
      set;
    }

    public TextSystem(EntityComponentSystem parent)
      : base(parent)
    {
      _viewportAdapter = parent.Engine.CameraComponent.ViewportAdapter;
      // Text gets a separate SpriteBatch on the engine's graphics device rather than the shared
      // main batch.
      _spriteBatch = new SpriteBatch(parent.Engine.GraphicsDevice);
    }

    public override void Draw(GameTime gameTime)
    {
      _spriteBatch.Begin(samplerState: SamplerState.AnisotropicClamp, transformMatrix: _viewportAdapter.GetScaleMatrix());

      // The language is resolved on every Draw through Xamarin.Forms' DependencyService, so a
      // culture change takes effect on the next frame.
      var lang = DependencyService.Get<ILocalize>().GetCurrentCultureInfo().TwoLetterISOLanguageName;

      if (_fontsLangOverride.ContainsKey(lang))
      {
        var font = _fontsLangOverride[lang];
        foreach (var component in GetComponents<TextStringComponent>())
        {
          if (component.IsVisible)
          {
            float x = 0;
            if (component.Alignment == TextAlignment.Center)
            {
              // Main-font text is measured with the override sprite font (Vector2.X), and other
              // fonts with their bitmap font (Width). Either way half the width gives the
              // centering shift.
              x = (component.Font == GameFont.Main ? font.MeasureString(component.Text ?? string.Empty).X : _fonts[component.Font].MeasureString(component.Text).Width) / 2;
            }

            if (component.Font == GameFont.Main)
            {
              // SpriteFont.DrawString throws ArgumentException for characters missing from the
              // font. That text is then skipped, though outline passes already issued stay drawn.
              try
              {
                var text = component.Text ?? string.Empty;
                var coords = component.PositionComponent.Position + component.Offset - new Vector2(x, 0);

                // Four black copies offset 0.7 px left, right, up and down form an outline. The
                // default Deferred sort draws in call order, so the colored copy drawn last sits
                // on top.
                _spriteBatch.DrawString(font, text, coords - new Vector2(0.7f, 0),
                  Color.Black*component.Alpha, 0,
                  Vector2.One, component.Scale, SpriteEffects.None, 0);

                _spriteBatch.DrawString(font, text, coords + new Vector2(0.7f, 0),
                  Color.Black * component.Alpha, 0,
                  Vector2.One, component.Scale, SpriteEffects.None, 0);

                _spriteBatch.DrawString(font, text, coords - new Vector2(0, 0.7f),
                  Color.Black * component.Alpha, 0,
                  Vector2.One, component.Scale, SpriteEffects.None, 0);

                _spriteBatch.DrawString(font, text, coords + new Vector2(0, 0.7f),
                  Color.Black * component.Alpha, 0,
                  Vector2.One, component.Scale, SpriteEffects.None, 0);

                _spriteBatch.DrawString(font, text, coords, component.Color * component.Alpha, 0, Vector2.One, component.Scale,
                  SpriteEffects.None, 0);
              }
              catch (ArgumentException)
              {}
              
            }
            else
            {
              CommonTextDraw(component, x);
            }
          }
        }
      }
      else
      {
        foreach (var component in GetComponents<TextStringComponent>())
        {
          if (component.IsVisible)
          {
            float x = 0;
            if (component.Alignment == TextAlignment.Center)
            {
              x = _fonts[component.Font].MeasureString(component.Text).Width / 2;
            }

            CommonTextDraw(component, x);
          }
        }
      }

      _spriteBatch.End();

      base.Draw(gameTime);
    }

    /// <summary>
    /// align is half the text width for centered text and 0 otherwise; a 120-wide text moves 60
    /// left.
    /// </summary>
    void CommonTextDraw(TextStringComponent component, float align)
    {
      _spriteBatch.DrawString(_fonts[component.Font],
        component.Text ?? string.Empty,
        component.PositionComponent.Position + component.Offset - new Vector2(align, 0),
        component.Color * component.Alpha, 0, Vector2.One, component.Scale,
        SpriteEffects.None, 0);
    }
  }
}
