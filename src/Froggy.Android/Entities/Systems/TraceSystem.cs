/*
 * Draws a path of 10-pixel lines joining the visible TracePointComponents in Order, shifted down
 * by a fixed offset. Line alpha fades out over the first 2000 ms of the in-game screen's level-end
 * timer. The last segment blends from transparent to the trace color by the player's JumpTime. A
 * closing line back to the first point is drawn only in one case.
 */
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Shapes;
using System.Linq;
using System;

namespace Froggy.Android.Entities.Systems
{
  public class TraceSystem : ComponentSystem
  {
    Texture2D _lineTexture;
    RasterizerState _rasterizerState;

    private Vector2 _offset;

    /// <summary>
    /// Semi-transparent blue for the trace. The start color is fully transparent white and serves
    /// as the lerp origin for the newest segment.
    /// </summary>
    readonly Color _color = new Color(0, 0, 255, 100);
    readonly Color _startColor = new Color(255, 255, 255, 0);

    public TraceSystem(EntityComponentSystem parent)
      : base(parent)
    {}

    public override void Initialize()
    {
      // Offset and rasterizer are set only here; before Initialize, Draw would use a zero offset
      // and a null rasterizer state.
      _offset = new Vector2(0, 20);
      _rasterizerState = new RasterizerState { MultiSampleAntiAlias = true };
      base.Initialize();
    }

    public override void Update(GameTime gameTime) 
    {
      base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime)
    {
      base.Draw(gameTime);
      Game.MainSpriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.AnisotropicWrap, null, _rasterizerState, null, Game.CameraComponent.ViewportAdapter.GetScaleMatrix());

      // This count includes hidden points, unlike the filtered array below.
      int length = GetComponents<TracePointComponent>().Count();
      var components = GetComponents<TracePointComponent>()
        .Where(x => x.IsVisible)
        .OrderBy(x => x.Order)
        .ToArray();

      for (int i = 0; i < components.Length; i++)
      {
        // Past the last point this returns null, so the loop draws Length - 1 segments.
        var component = components.ElementAtOrDefault(i + 1);
        if (component == null)
        {
          break;
        }

        var start = components[i].PositionComponent.Position;
        var end = component.PositionComponent.Position;
        var curTime = Game.ScreenComponent.FindScreen<InGameScreen>().LevelEndTimer.CurrentTime;
        // With the timer at 0, anim is 1. At 500 ms it is 1 - 500/2000 = 0.75, and from 2000 ms on
        // it is 0.
        var anim = curTime.TotalMilliseconds > 0
          ? MathHelper.Lerp(0.0f, 1.0f, 1.0f - (float) Math.Min(2000.0d, curTime.TotalMilliseconds) / 2000.0f)
            : 1;

        // i == Length - 2 marks the final segment, which gets the JumpTime blend.
        if (i != components.Length - 2)
        {
          Game.MainSpriteBatch.DrawLine(start + _offset, end + _offset, _color * anim, 10);
        }
        else
        {
          Game.MainSpriteBatch.DrawLine(start + _offset, end + _offset, Color.Lerp(_startColor, _color * anim, (cs.Screen as InGameScreen).Froggy.GetFirstComponent<PlayerComponent>().JumpTime), 10);
          // This holds together with the branch above only when exactly one TracePointComponent is
          // hidden. Only then is the loop closed back to the first point.
          if (i == length - 3)
          {
            Game.MainSpriteBatch.DrawLine(end + _offset, components[0].PositionComponent.Position + _offset, Color.Lerp(_startColor, _color * anim, (cs.Screen as InGameScreen).Froggy.GetFirstComponent<PlayerComponent>().JumpTime), 10);
          }
        }
      }

      Game.MainSpriteBatch.End();
    }
  }
}
