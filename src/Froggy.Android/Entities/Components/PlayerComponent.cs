/*
 * Tracks the frog's jump between platform entities. JumpTo starts a jump and Landing ends it, and
 * the two must alternate, because Landing makes TargetPlatform the new CurrentPlatform and then
 * clears it. JumpTime is set to 0 when a jump starts and back to 1 on landing, which is also its
 * initial value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Froggy.Android.Entities.Components
{
    public class PlayerComponent: BaseEntityComponent
    {
        [ComponentProperty]
        public Entity CurrentPlatform { get; set; }

        [ComponentProperty]
        public Entity TargetPlatform { get; set; }
        [ComponentProperty]
        public float JumpTime { get; set; } = 1;

        public event EventHandler Landed;
        [DependentComponent]
        public SpriterComponent SpriterComponent { get; set; }
        [DependentComponent]
        public BounceAnimatorComponent BounceAnimatorComponent { get; set; }
        [DependentComponent]
        public JumpAnimatorComponent JumpAnimatorComponent { get; set; }

        public int ChewingCount { get; set; }

        public Vector2[] JumpVector { get; set; }

        public string State
        {
            get
            {
                return SpriterComponent.Animator.CurrentAnimation.Name;
            }
        }

        /// <summary>
        /// Lets the departing platform float again and records the start and end positions in
        /// JumpVector. FlipHorizontal is set when the target lies further right.
        /// </summary>
        public void JumpTo(Entity targetPlatform)
        {
            CurrentPlatform.GetFirstComponent<FloatingAnimatorComponent>().Enabled = true;
            TargetPlatform = targetPlatform;
            JumpVector = new[] {CurrentPlatform.Position, TargetPlatform.Position};
            JumpTime = 0;
            SpriterComponent.Animator.Transition("Idle", 1);
            SpriterComponent.FlipHorizontal = CurrentPlatform.Position.X < TargetPlatform.Position.X;
            JumpAnimatorComponent.Play();
        }

        /// <summary>
        /// Stops the new platform floating and bounces both it and the player. Landed is raised
        /// last, so handlers already see the new CurrentPlatform.
        /// </summary>
        public void Landing()
        {
            CurrentPlatform = TargetPlatform;
            CurrentPlatform.GetFirstComponent<FloatingAnimatorComponent>().Enabled = false;
            CurrentPlatform.GetFirstComponent<BounceAnimatorComponent>().Play();
            TargetPlatform = null;
            BounceAnimatorComponent.Play();
            JumpTime = 1;
            Landed?.Invoke(this, EventArgs.Empty);
        }
    }
}
