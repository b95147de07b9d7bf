/*
 * Turns pending quarter turns of puzzle parts into timed rotation animations. A nonzero Rotations
 * count sets a target angle and starts a countdown timer, then resets the count. While the timer
 * exists, the sprite and its "bevel" sprite are turned toward the target each frame. On completion
 * the layers swap back, the angle snaps to whole degrees, and CheckRight is called.
 */
using System;
using Froggy.Android.Entities.Components;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Timers;

namespace Froggy.Android.Entities.Systems
{
  public class PuzzleSystem : ComponentSystem
  {
    /// <summary>
    /// Quarter turns per second. Two turns take 2 / 3 ≈ 0.67 s.
    /// </summary>
    const float Speed = 3f;

    public PuzzleSystem(EntityComponentSystem parent)
      : base(parent)
    {
    }

    public override void Update(GameTime gameTime)
    {
      var puzzleParts = GetComponents<PuzzlePartComponent>();

      foreach (var puzzlePart in puzzleParts)
      {
        if (puzzlePart.Rotations != 0)
        {
          var spriteComponent = puzzlePart.Entity.GetFirstComponent<SpriteComponent>();
          // Each rotation adds 90 degrees to the current angle; a negative count turns the other
          // way.
          puzzlePart.TargetAngle = spriteComponent.Rotation + MathHelper.PiOver2 * puzzlePart.Rotations;
          puzzlePart.Timer = new CountdownTimer(Math.Abs(puzzlePart.Rotations) / Speed);
          puzzlePart.Timer.Start();

          puzzlePart.Rotations = 0;
        }

        if (puzzlePart.Timer != null)
        {
          var spriteComponent = puzzlePart.Entity.GetFirstComponent<SpriteComponent>();
          var bevelSpriteComponent = puzzlePart.Entity.GetComponentByTagName("bevel");
          puzzlePart.Timer.Update(gameTime);

          // The start angle is reset to the current rotation every frame, so each lerp runs from
          // where the sprite is now and not from where the turn began.
          puzzlePart.RotationStartAngle = spriteComponent.Rotation;

          // v is the timer's CurrentTime divided by its Interval. The animation ends once v is
          // within 0.001 of 1.
          var v = (float)(puzzlePart.Timer.CurrentTime.TotalMilliseconds / puzzlePart.Timer.Interval.TotalMilliseconds);

          if (Math.Abs(v - 1f) <= 0.001)
          {
            spriteComponent.Layer = Layer.Middle;
            bevelSpriteComponent.Layer = Layer.Foreground;
            puzzlePart.Timer = null;
            v = 1;
            // Rounding to whole degrees removes float drift from repeated 90-degree steps, for
            // example 89.9999 becomes 90.
            spriteComponent.Rotation = bevelSpriteComponent.Rotation = MathHelper.ToRadians((int) Math.Round(MathHelper.ToDegrees(puzzlePart.TargetAngle)));
            puzzlePart.CheckRight();
          }
          else
          {
            spriteComponent.Rotation = bevelSpriteComponent.Rotation = MathHelper.LerpPrecise(puzzlePart.RotationStartAngle, puzzlePart.TargetAngle, v);
          }

          // Only the main sprite's bounds are refreshed here; the bevel sprite gets its rotation
          // but no RevalBoundings call.
          spriteComponent.RevalBoundings();
        }
      }

      base.Update(gameTime);
    }
  }
}
