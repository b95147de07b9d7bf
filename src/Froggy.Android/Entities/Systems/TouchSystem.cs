/*
 * Turns touch input into actions on TouchListenerComponents and draws a progress ring for hold
 * buttons. Update exits early unless some touch is pressed, moved or released. It then tests each
 * enabled, visible listener against the touches, using its sprite bounding box or Spriter hitbox.
 * Short taps fire on release. Holds on the "BackToMenuButton" entity build up time until HoldTime
 * is reached. At most one short-tap action runs per frame, and pending requests are cleared
 * afterwards.
 */
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens.GUI;
using Microsoft.Xna.Framework.Input.Touch;
using System.Linq;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Shapes;

namespace Froggy.Android.Entities.Systems
{
  public class TouchSystem : ComponentSystem
  {
    readonly EntityComponentSystem _parent;

    public TouchSystem(EntityComponentSystem parent)
      : base(parent)
    {
      _parent = parent;
    }

    public override void Update(GameTime gameTime)
    {
      var touches = Game.UserInputComponent.TouchState.ToArray();
      if (touches.Length == 0)
      {
        base.Update(gameTime);
        return;
      }

      var moveOrPressOrUp = touches.Where(x => x.State == TouchLocationState.Moved ||
                                               x.State == TouchLocationState.Pressed ||
                                               x.State == TouchLocationState.Released).ToArray();
      if (moveOrPressOrUp.Length == 0)
      {
        base.Update(gameTime);
        return;
      }

      var components = GetComponents<TouchListenerComponent>();

      foreach (var component in components)
      {
        // Listeners without a sprite or a Spriter component have nothing to hit-test and are
        // skipped.
        if (!component.Entity.HasComponent<SpriteComponent>() && !component.Entity.HasComponent<SpriterComponent>())
        {
          continue;
        }

        if (!component.IsEnabled || !_parent.Screen.EnableUserInput)
        {
          continue;
        }

        // A sprite scaled to zero cannot be tapped, even if it is visible.
        if (component.Entity.HasComponent<SpriteComponent>() &&
            (!component.SpriteComponent.IsVisible || component.SpriteComponent.Scale == Vector2.Zero))
        {
          continue;
        }

        if (component.Entity.HasComponent<SpriterComponent>() && !component.Entity.GetFirstComponent<SpriterComponent>().IsVisible)
        {
          continue;
        }

        // If no touch hits, tap stays default and its state is Invalid, so neither release nor
        // hold logic fires.
        var tap = default(TouchLocation);
        foreach (var touch in moveOrPressOrUp)
        {
          // The touch position is converted through the viewport adapter into the space the
          // bounding boxes and hitboxes use.
          var pos = _parent.Engine.CameraComponent.ViewportAdapter.PointToScreen(touch.Position.ToPoint());
          // Check touch zone
          if (component.Entity.HasComponent<SpriteComponent>())
          {
            component.IsTapped = component.SpriteComponent.BoundingBox.Contains(pos);
          }
          // Or check poligon
          if (component.Entity.HasComponent<SpriterComponent>())
          {
            // When an entity has both components, the Spriter hitbox result overwrites the sprite
            // result.
            component.IsTapped = component.Entity.GetFirstComponent<SpriterComponent>().Hitbox.Contains(pos);
          }

          // The first hitting touch wins. With no hit, IsTapped holds false from the last touch
          // tested.
          if (component.IsTapped)
          {
            tap = touch;
            break;
          }
        }

        // Short taps only request their action, and only on release with no screen fade running.
        if (component.HoldTime == 0) 
        {
          // Short tap
          if (component.IsTapped && _parent.Screen.FadeTransition == ScreenTransition.None)
          {
            if (tap.State == TouchLocationState.Released)
            {
              component.RequestRunAction = true;
            }
          }
        }
        // Hold tap
        else if (component.Entity.Name == "BackToMenuButton" &&
                 component.HoldTime != 0 && component.IsTapped && _parent.Screen.FadeTransition == ScreenTransition.None)
        {
          if (tap.State == TouchLocationState.Moved || tap.State == TouchLocationState.Pressed)
          {
            // The threshold is checked before time is added. With HoldTime 1000 and 16 ms frames,
            // the action runs on the frame after Holded passes 1000, then the count resets.
            if (component.Holded >= component.HoldTime)
            {
              component.Holded = 0;
              component.RunAction();
            }
            else
            {
              component.Holded += gameTime.ElapsedGameTime.Milliseconds;
            }
          }
          else
          {
            // Any other touch state on the button, such as release, cancels hold progress.
            component.Holded = 0;
          }
        }
        else
        {
          component.Holded = 0;
        }
      }

      // Only the first requesting listener in component order runs, so overlapping buttons fire
      // once per tap. All requests are then cleared.
      components.FirstOrDefault(x => x.RequestRunAction)?.RunAction();

      foreach (var req in components.Where(x => x.RequestRunAction))
      {
        req.RequestRunAction = false;
      }

      base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime)
    {
      foreach (var touchListenerComponent in GetComponents<TouchListenerComponent>())
      {
        // The ring appears only while a hold is in progress; each ring opens and ends its own
        // batch.
        if (touchListenerComponent.HoldTime != 0 && touchListenerComponent.Holded != 0)
        {
          _parent.Engine.MainSpriteBatch.Begin(transformMatrix: _parent.Engine.CameraComponent.ViewportAdapter.GetScaleMatrix());

          // The radius factor eases from 0.5 to 1 with hold progress. At Holded 500 of HoldTime
          // 1000 it is 0.75, and the ring radius is a quarter of the sprite width times this
          // factor.
          var circleRadius = MathHelper.SmoothStep(0.5f, 1f,
                                                   (float)touchListenerComponent.Holded / touchListenerComponent.HoldTime);

          var thickness = MathHelper.SmoothStep(0f, touchListenerComponent.SpriteComponent.BoundingBox.Width/2f, (float)touchListenerComponent.Holded/touchListenerComponent.HoldTime);

          _parent.Engine.MainSpriteBatch.DrawCircle(
            new CircleF(touchListenerComponent.SpriteComponent.BoundingBox.Center, touchListenerComponent.SpriteComponent.BoundingBox.Width / 4f * circleRadius), 32, Color.DarkRed, thickness);
          _parent.Engine.MainSpriteBatch.End();
        }
      }


      base.Draw(gameTime);
    }
  }
}
