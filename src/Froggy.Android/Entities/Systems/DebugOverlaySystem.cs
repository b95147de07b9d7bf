/*
 * Draws debug shapes over the scene. Sprites get an outline, an origin circle and their entity
 * name; positions get a pulsing cross and rounded coordinates; moving components get a velocity
 * line; collision components get their boxes. It uses its own SpriteBatch with the camera's view
 * matrix, with the translation rounded to whole pixels. Every world coordinate is multiplied by
 * the camera zoom before it is drawn.
 */
using System.Linq;
using Froggy.Android.Components;
using Froggy.Android.Entities.Components;
using Froggy.Android.Primitives;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.BitmapFonts;
using MonoGame.Extended.Shapes;
using Debug = System.Diagnostics.Debug;


namespace Froggy.Android.Entities.Systems
{
    public class DebugOverlaySystem : ComponentSystem
    {
        private readonly EntityComponentSystem _parent;
        private readonly CameraComponent _cameraComponent;
        private readonly GraphicsDevice _graphicsDevice;
        /// <summary>
        /// A separate batch keeps the overlay's Begin/End calls apart from Engine.MainSpriteBatch.
        /// </summary>
        private readonly SpriteBatch _spriteBatch;

        public DebugOverlaySystem(EntityComponentSystem parent) : base(parent)
        {
            _parent = parent;
            _cameraComponent = parent.Engine.CameraComponent;
            _graphicsDevice = parent.Engine.GraphicsDevice;
            _spriteBatch = new SpriteBatch(_graphicsDevice);
            // Yellow with alpha 120 out of 255, so the shapes are partly see-through.
            MainColor = Color.FromNonPremultiplied(255, 255, 0, 120);
        }

        public Color MainColor { get; }

        public override void Draw(GameTime gameTime)
        {
            var positionComponents = GetComponents<PositionComponent>();
            var moveComponents = GetComponents<MoveComponent>();
            var spriteComponents = GetComponents<SpriteComponent>();
            var collisionComponent = GetComponents<CollisionComponent>();
            var viewMatrix = _cameraComponent.Camera.GetViewMatrix();
            // Only X and Y of the translation are rounded, and Z is kept as it is.
            viewMatrix.Translation = new Vector3((float)(System.Math.Round(viewMatrix.Translation.X)), (float)(System.Math.Round(viewMatrix.Translation.Y)), viewMatrix.Translation.Z);
            // A uniform zoom factor. Example: at zoom 2, the point (10, 5) is drawn at (20, 10)
            // before the view matrix is applied.
            var scale = new Vector2(_cameraComponent.Camera.Zoom);
            _spriteBatch.Begin(transformMatrix: viewMatrix);

            foreach (var i in spriteComponents)
            {
                // Corners 0 and 2 are used as opposite corners, so their difference gives the
                // rectangle's size.
                var corners = i.GetCorners().Select(x => x * scale).ToArray();
                _spriteBatch.DrawRectangle(corners[0], corners[2] - corners[0], MainColor);
                // A circle of radius 5 with 16 segments, shifted by (-2, -3) from the scaled
                // origin.
                _spriteBatch.DrawCircle((i.OriginNormalized + i.PositionComponent.Position) * scale - new Vector2(2, 3),
                    5, 16, MainColor);

                // The name is drawn twice, in black offset one pixel and then in white offset two
                // pixels, which gives it a drop shadow.
                _spriteBatch.DrawString(_parent.Engine.Fonts.MainFont, i.Entity.Name, corners[0] + Vector2.One, Color.Black);
                _spriteBatch.DrawString(_parent.Engine.Fonts.MainFont, i.Entity.Name, corners[0] + new Vector2(2, 2), Color.White);

            }

            foreach (var i in positionComponents)
            {
                // |sin(πt)| repeats every second. SmoothStep maps it into 0 to 5, and adding 10
                // makes the cross's half-length swing between 10 and 15. Example: at t = 0.5 s,
                // sin is 1, giving 5 + 10 = 15. At t = 0 it is 10.
                var breath = MathHelper.SmoothStep(0, 5, System.Math.Abs((float)System.Math.Sin(gameTime.TotalGameTime.TotalSeconds * System.Math.PI))) + 10;
                var position = i.Position * scale;
                _spriteBatch.DrawLine(position.X, position.Y - breath, position.X, position.Y + breath,
                    MainColor);
                _spriteBatch.DrawLine(position.X - breath, position.Y, position.X + breath, position.Y,
                    MainColor);
                // The label shows the unscaled position rounded to whole units, placed at the
                // scaled point.
                _spriteBatch.DrawString(_parent.Engine.Fonts.MainFont, Vector2.Round(i.Position).ToString(), position,
                    Color.White);
            }



            foreach (var i in moveComponents)
            {
                var velocity = i.Velocity * scale;
                var position = i.PositionComponent.Position * scale;
                // The line runs from the position to the position plus one fifth of the velocity,
                // both scaled.
                _spriteBatch.DrawLine(velocity.X / 5 + position.X, velocity.Y / 5 + position.Y, position.X, position.Y,
                    Color.Violet);
            }

            foreach (var i in collisionComponent)
            {
                _spriteBatch.DrawRectangle(i.BoundingBox.Location * scale, i.BoundingBox.Size * scale, Color.DarkOliveGreen);
            }

            _spriteBatch.End();
        }
    }
}
