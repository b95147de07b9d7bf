/*
 * Each Update runs two passes over the entity system, and their order matters. Collision
 * components are clamped to a ground height and their touch map's OnGround flag is set. Move
 * components then read that flag on the same frame: gravity is applied unless the entity is
 * grounded, horizontal speed decays toward zero, and the result is capped at MaxVelocity.
 */
using System;
using System.Linq;
using Froggy.Android.Entities.Components;
using Froggy.Android.Maths;
using Froggy.Android.Primitives;
using Microsoft.Xna.Framework;
using MonoGame.Extended;

namespace Froggy.Android.Entities.Systems
{
  public class PhysicsSystem : ComponentSystem
  {
    public PhysicsSystem(EntityComponentSystem parent)
      : base(parent)
    {
    }

    public override void Update(GameTime gameTime)
    {
      // CollisionCompenets
      foreach (var collider in GetComponents<CollisionComponent>())
      {
        if (collider.IsDependencySatisfied)
        {
          // History is pushed before OnGround is rewritten, so it keeps the previous frame's
          // ground state.
          collider.TouchMap.PushToHistory();

          // Ground height depends on X: past 400 it is 30, otherwise -50. Gravity adds positive Y,
          // so Y grows downward and Y >= ground means at or below it.
          var groundLevelOffset = collider.Position.X > 400 ? 30 : -50;

          // On ground the y velocity is zero
          if (collider.Position.Y >= groundLevelOffset)
          {
            collider.Position = new Vector2(collider.Position.X, groundLevelOffset);

            collider.TouchMap.OnGround = true;
            collider.Velocity = new Vector2(collider.Velocity.X, 0);
          }
          else
          {
            collider.TouchMap.OnGround = false;
          }
        }
      }

      // MoveCompenets
      foreach (var mover in GetComponents<MoveComponent>())
      {
        if (mover.IsDependencySatisfied)
        {
          // The velocity is saved before gravity and damping change it this frame.
          mover.OldVelocity = mover.Velocity;
          const float gravity = 800.0f;

          const float normalAttenuation = 220.0f;

          var collider = mover.Entity.Components.OfType<CollisionComponent>().FirstOrDefault();

          // For example, at 60 fps (about 0.0167 s) gravity adds about 13.3 to Y each frame.
          var yVelocity = mover.Velocity.Y + gravity * gameTime.GetElapsedSeconds();
          if (collider != null && collider.TouchMap.OnGround)
          {
            yVelocity = 0.0f;
          }

          float xVelocity = 0;
          // Speeds of 2 or less snap to zero. Faster ones lose 220 per second toward zero, for
          // example about 3.7 per frame at 60 fps.
          if (Math.Abs(mover.Velocity.X) > 2)
          {
            var attenuatedVelocity = normalAttenuation * gameTime.GetElapsedSeconds();
            xVelocity = mover.Velocity.X < 0
              ? mover.Velocity.X + attenuatedVelocity
              : mover.Velocity.X - attenuatedVelocity;
          }
          else
          {
            xVelocity = 0;
          }

          mover.Velocity = new Vector2(xVelocity, yVelocity);

          mover.Velocity = Vector2Extended.Limit(mover.Velocity, mover.MaxVelocity);
        }
      }

      base.Update(gameTime);
    }
  }
}
