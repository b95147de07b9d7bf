/*
 * Draws and advances every ParticleComponent in the entity system. Update hands the whole
 * component set to ParticleComponent.Process each frame. Draw opens one sprite batch scaled by the
 * camera's viewport adapter, draws the effect of each visible component, and ends the batch. The
 * adapter is read once from the engine's camera at construction.
 */
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Particles;
using MonoGame.Extended.ViewportAdapters;

namespace Froggy.Android.Entities.Systems
{
  public class ParticlesSystem : ComponentSystem
  {
    readonly ViewportAdapter _viewportAdapter;

    public ParticlesSystem(EntityComponentSystem parent)
      : base(parent)
    {
      _viewportAdapter = parent.Engine.CameraComponent.ViewportAdapter;
    }

    public override void Draw(GameTime gameTime)
    {
      var components = GetComponents<ParticleComponent>();

      var matrix = _viewportAdapter.GetScaleMatrix();
      // The scale matrix maps the game's virtual coordinates onto the real screen, so particle
      // positions use the same space as the other systems.
      Game.MainSpriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, matrix);

      foreach (var component in components)
      {
        // Hidden components are still processed in Update; only their drawing is skipped.
        if (component.IsVisible)
        {
          Game.MainSpriteBatch.Draw(component.ParticleEffect);
        }
      }

      Game.MainSpriteBatch.End();

      base.Draw(gameTime);
    }

    public override void Update(GameTime gameTime)
    {
      var components = GetComponents<ParticleComponent>();
      ParticleComponent.Process(components, gameTime);

      base.Update(gameTime);
    }
  }
}
