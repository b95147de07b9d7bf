/*
 * Moves entities each frame. It first flags each MoveComponent as moving when its position differs
 * from last frame, and refreshes collision bounds for the ones that moved. It then steps any
 * player jump in progress along an arc between two points and handles landing when the jump ends.
 * Last, it runs the fly behaviors' static Process methods. Components whose dependencies are not
 * satisfied are skipped.
 */
using System;
using Froggy.Android.Entities.Components;
using Froggy.Android.Maths;
using Microsoft.Xna.Framework;

namespace Froggy.Android.Entities.Systems
{
    public class MoveSystem : ComponentSystem
    {
        public MoveSystem(EntityComponentSystem parent) : base(parent)
        {
        }

        public override void Update(GameTime gameTime)
        {
            var moveComponents = GetComponents<MoveComponent>();
            foreach (var i in moveComponents)
            {
                if (i.IsDependencySatisfied)
                {
                    // OldPosition is stored at the end of this block, so the comparison is always
                    // against the previous frame.
                    i.IsMoving = (i.OldPosition != i.Position);
                    if (i.IsMoving && i.Entity.HasComponent<CollisionComponent>())
                    {
                        // Only entities that moved have their collision bounds recomputed.
                        i.Entity.GetFirstComponent<CollisionComponent>().RevalBoundings();
                    }
                    i.OldPosition = i.Position;
                }
            }

            var playerComponents = GetComponents<PlayerComponent>();
            foreach (var player in playerComponents)
            {
                if (player.IsDependencySatisfied)
                {
                    var spriter = player.SpriterComponent;
                    var animator = spriter.Animator;

                    if (player.TargetPlatform != null)
                    {
                        // The jump's flight begins only once the JumpAnimatorComponent reports
                        // compression complete.
                        if (player.JumpAnimatorComponent.IsCompressionComplete)
                        {
                            // The height is sin(π·t) × 75.15. It is 0 at t = 0 and t = 1 and peaks
                            // at 75.15 when t = 0.5. It is subtracted from Y on top of an eased
                            // path between the two JumpVector points.
                            var height = (float)(System.Math.Sin(System.Math.PI * player.JumpTime) * 75.15f);
                            spriter.Position = Vector2.SmoothStep(player.JumpVector[0], player.JumpVector[1], player.JumpTime) + new Vector2(0, -height);

                            player.Entity.GetFirstComponent<MoveComponent>().Position = spriter.Position;

                            // Adds the elapsed milliseconds divided by 470, so a full jump takes
                            // about 470 ms. Example: at 16.67 ms per frame, each frame adds about
                            // 0.035, for roughly 28 frames in all.
                            player.JumpTime += (gameTime.ElapsedGameTime.Ticks / (float)TimeSpan.TicksPerMillisecond) / 470;

                            var textstring = player.Entity.GetFirstComponent<TextStringComponent>();
                            // The player's text is blanked on every flight frame.
                            textstring.Text = "";

                            // From 80% of the jump on, Idle is played again on each frame.
                            if (player.JumpTime >= 0.8f)
                            {
                                animator.Play("Idle");
                            }

                            // JumpTime is checked after the increment, so it can go slightly past
                            // 1, while this frame's position used the value from before the
                            // increment.
                            if (player.JumpTime >= 1f)
                            {
                                player.Landing();
                                // Looks up the entity named LandingDust, moves it to the current
                                // platform, plays its Landing animation, and calls its sound with
                                // 0.3f.
                                var landingDust = cs.Entities.GetEntityByName("LandingDust");
                                landingDust.GetFirstComponent<SpriterComponent>().Position = player.CurrentPlatform.Position;
                                landingDust.GetFirstComponent<SpriterComponent>().Animator.Play("Landing");
                                landingDust.GetFirstComponent<SoundComponent>().Play(0.3f);

                            }
                        }
                    }

                }
            }

            // The fly behaviors run after the player movement in every frame.
            FlyMovingBehaviorComponent.Process(GetComponents<FlyMovingBehaviorComponent>(), gameTime);
            FlyCatchComponent.Process(GetComponents<FlyCatchComponent>(), gameTime);
            FlyAwayComponent.Process(GetComponents<FlyAwayComponent>(), gameTime);

            base.Update(gameTime);
        }
    }
}
