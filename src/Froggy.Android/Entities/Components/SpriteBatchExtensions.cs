/*
 * Draws a SpriteComponent through a SpriteBatch and can be called from either side. A fully wired
 * entity draws its texture at position plus offset, with the colour faded by Alpha. An entity
 * still missing dependencies gets a dark red placeholder rectangle instead, or nothing if it has
 * no position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Shapes;
using RectangleExtensions = MonoGame.Extended.Shapes.RectangleExtensions;
using SpriteBatchExtensions = MonoGame.Extended.Shapes.SpriteBatchExtensions;


namespace Froggy.Android.Entities.Components
{
    public static class SpriteBatchExtensions
    {
        static SpriteBatchExtensions()
        {
            // Counted once from the Layer enum, which has five values.
            LayersCount = Enum.GetValues(typeof(Layer)).Length;
        }

        private static int LayersCount;

        public static void Draw(this SpriteComponent sprite, SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, sprite);
        }

        public static void Draw(this SpriteBatch spriteBatch,SpriteComponent sprite)
        {
            if (sprite == null) throw new ArgumentNullException(nameof(sprite));
            if (!sprite.IsVisible) return;
           
            
            if (sprite.Entity.IsAllComponentsDependencySatisfied)
            {
                // The depth works out to 1 divided by the layer value: Background gives 5/1/5 = 1,
                // Middle 0.5, Gui 0.25 and Super 0.2.
                spriteBatch.Draw(
                    sprite.TextureRegion.Texture,
                    sprite.PositionComponent.Position + sprite.Offset,
                    sprite.SrcRectangle ?? sprite.TextureRegion.Bounds,
                    sprite.Color * sprite.Alpha,
                    sprite.Rotation,
                    sprite.Origin,
                    sprite.Scale,
                    sprite.Effect,
                    (float)LayersCount/ (int)sprite.Layer/ LayersCount

                    );
            }
            else
            {
                if(sprite.PositionComponent==null) return;
               
                spriteBatch.FillRectangle(
                    sprite.PositionComponent.Position,
                    sprite.TextureRegion.Bounds.ToRectangleF().Size, Color.DarkRed);
            }
        }
    }
}
