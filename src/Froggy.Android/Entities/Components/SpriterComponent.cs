/*
 * Wraps a SpriterDotNet animator, with Offset between the logical Position and the animator's
 * position. BaseScale mirrors on X unless FlipHorizontal is set.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended.Shapes;
using SpriterDotNet.MonoGame;

namespace Froggy.Android.Entities.Components
{
    public class SpriterComponent: BaseEntityComponent
    {
        public MonoGameAnimator Animator { get; }

        /// <summary>
        /// Re-centres the Hitbox on the animator while keeping its size. With Offset (0, 20) and a
        /// 50×80 hitbox, setting (100, 100) puts the animator at (100, 120) and the hitbox at (75,
        /// 80).
        /// </summary>
        public Vector2 Position { get => Animator.Position - Offset; set{
                Animator.Position = value + Offset;
                Hitbox = new RectangleF(Animator.Position.X - Hitbox.Width/2, Animator.Position.Y - Hitbox.Height/2, Hitbox.Width, Hitbox.Height);
            } }

        public bool FlipHorizontal { get; set; }

        public Vector2 BaseScale => new Vector2(0.35f * (FlipHorizontal ? 1 : -1),0.35f);
        public Vector2 Offset { get; set; }

        public SpriterComponent(MonoGameAnimator animator)
        {
            Animator = animator;
        }

        public bool IsVisible { get; set; } = true;
        public RectangleF Hitbox { get; set; }
    }
}
