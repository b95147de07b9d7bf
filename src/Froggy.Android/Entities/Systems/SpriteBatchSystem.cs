/*
 * Draws every SpriteComponent in a single sprite batch per frame. The batch uses the settings held
 * in the public properties and the viewport adapter's scale matrix. The camera and adapter are
 * read from the engine's camera component at construction.
 */
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.ViewportAdapters;

namespace Froggy.Android.Entities.Systems
{
  public class SpriteBatchSystem : ComponentSystem
  {
    private readonly Camera2D _camera;
    private ViewportAdapter _viewportAdapter;

    #region Spritebatch Members
    /// <summary>
    /// BackToFront orders sprites by their layer depth, not by the order they are drawn.
    /// </summary>
    public SpriteSortMode SortMode {get;set;} = SpriteSortMode.BackToFront;

    public Effect Effect { get; set; }

    public RasterizerState RasterizerState { get; set; }

    public DepthStencilState DepthStencilState { get; set; }

    public SamplerState SamplerState { get; set; }

    public BlendState BlendState { get; set; }
    #endregion

    public SpriteBatchSystem(EntityComponentSystem ecs)
      : base(ecs)
    {
      _camera = ecs.Engine.CameraComponent.Camera;
      _viewportAdapter = ecs.Engine.CameraComponent.ViewportAdapter;
    }

    public override void Draw(GameTime gameTime)
    {
      var components = GetComponents<SpriteComponent>();

      var matrix = _viewportAdapter.GetScaleMatrix();
      // Null state properties fall back to SpriteBatch's own defaults. The sampler is the
      // exception: a null sampler is replaced with AnisotropicClamp instead of the default
      // LinearClamp.
      Game.MainSpriteBatch.Begin(SortMode, BlendState, SamplerState ?? SamplerState.AnisotropicClamp, DepthStencilState, RasterizerState, Effect, matrix);

      foreach (var component in components)
      {
        Game.MainSpriteBatch.Draw(component);
      }

      Game.MainSpriteBatch.End();
    }
  }
}
