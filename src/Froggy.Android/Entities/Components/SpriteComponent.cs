/*
 * A textured sprite tied to a PositionComponent, with origin, scale, colour, alpha, layer and an
 * optional source rectangle used when drawn. Origin is stored in pixels, OriginNormalized converts
 * it to and from a fraction of the region size, and swapping TextureRegion keeps that fraction.
 * RevalBoundings rebuilds BoundingBox and AABB from the current position, origin and scale.
 * Nothing else updates them, so it has to be called again after any of those change.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Shapes;
using MonoGame.Extended.TextureAtlases;
using Froggy.Android.Primitives;

namespace Froggy.Android.Entities.Components
{
   
    public class SpriteComponent :BaseEntityComponent, ICollisionBoundingProvider,IScalable,IHasAlpha
    {
        private TextureRegion2D _textureRegion;

        /// <summary>
        /// Defaults are white, opaque, visible, unscaled, unflipped, with the origin at the centre.
        /// The RevalBoundings call does nothing while IsDependencySatisfied is false.
        /// </summary>
        public SpriteComponent(TextureRegion2D textureRegion)
        {
            if (textureRegion == null)
                throw new ArgumentNullException(nameof(textureRegion));

            _textureRegion = textureRegion;
            Alpha = 1;
            Color = Color.White;
            IsVisible = true;
            Scale = Vector2.One;
            Effect = SpriteEffects.None;
            OriginNormalized = new Vector2(0.5f, 0.5f);
            RevalBoundings();
        }

        [DependentComponent(IncludeProperties = true)]
        public PositionComponent PositionComponent { get;protected set; }

        /// <summary>
        /// Only srcRectangle of the texture is drawn, but origin and bounds are still sized from
        /// the whole texture.
        /// </summary>
        public SpriteComponent(Texture2D texture, Rectangle srcRectangle):this(texture)
        {
            
            SrcRectangle = srcRectangle;
        }
        public SpriteComponent(Texture2D texture) : this(new TextureRegion2D(texture))
        {
        }

        public TextureRegion2D TextureRegion
        {
            get { return _textureRegion; }
            set
            {
                if(value == null)
                    throw new InvalidOperationException("TextureRegion cannot be null");

                // The fraction is read before the region changes and reapplied after it. A 64×32
                // region with origin (32, 16) swapped for a 128×128 one gets origin (64, 64).
                var originalOriginNormalized = OriginNormalized;
                _textureRegion = value;
                OriginNormalized = originalOriginNormalized;
            }
        }

        public Vector2 Origin { get; set; }

        public Vector2 OriginNormalized
        {
            // Divides by the region size, so a zero-width or zero-height region gives infinite or
            // NaN values.
            get { return new Vector2(Origin.X / TextureRegion.Width, Origin.Y / TextureRegion.Height); }
            set { Origin = new Vector2(value.X * TextureRegion.Width, value.Y * TextureRegion.Height); }
        }

        public bool IsVisible { get; set; }

        public float Alpha { get; set; }

        public Color Color { get; set; }

        public Vector2 Scale { get; set; }
        public Vector2 Offset { get; set; }

       
       
        public SpriteEffects Effect { get; set; }
        public Rectangle? SrcRectangle { get; set; }

        public Layer Layer { get; set; } = Layer.Middle;

        /// <summary>
        /// Returns the corners clockwise from top-left: taken relative to the origin, scaled, then
        /// moved by position, with Rotation and Offset not applied. For a 64×32 region with origin
        /// (32, 16), scale 2 and position (100, 100), the corners run from (36, 68) to (164, 132).
        /// </summary>
        public Vector2[] GetCorners()
        {
            var topLeft = -Origin;
            var bottomRight = topLeft + new Vector2(TextureRegion.Width, TextureRegion.Height);
            var position = PositionComponent.Position;
            if (Scale != Vector2.One)
            {
                topLeft *= Scale;
                bottomRight *= Scale;
            }

            var corners = new[]
            {
                topLeft,
                new Vector2(bottomRight.X, topLeft.Y),
                bottomRight,
                new Vector2(topLeft.X, bottomRight.Y)
            };
            for (var i = 0; i < 4; i++)
            {
                corners[i] += position;
            }

            

            return corners;
        }

        public RectangleF BoundingBox { get; private set; }
        public AABB AABB { get; private set; }
        public string Tag { get; set; }
        public void RevalBoundings()
        {
            // Leaves the earlier boxes in place while dependencies are missing.
            if (!IsDependencySatisfied) return;
            // The unscaled Origin is subtracted while the size is scaled. Position (100, 100),
            // origin (32, 16), 64×32 at scale 1 gives a box from (68, 84) of size 64×32, and an
            // AABB centred at (100, 100) with half-extents (32, 16).
            BoundingBox = new RectangleF(this.Position - Origin, TextureRegion.Bounds.Size.ToVector2()*Scale);
            AABB = new AABB(BoundingBox.Center, new Vector2(BoundingBox.Width/2f, BoundingBox.Height/2));
        }

       /// <summary>
       /// Reads and writes the PositionComponent directly, so it throws until that dependency is
       /// assigned.
       /// </summary>
       public Vector2 Position
        {
            get { return this.PositionComponent.Position; }
            set { this.PositionComponent.Position = value; }
        }

        public float Rotation { get; set; }
    }
}
