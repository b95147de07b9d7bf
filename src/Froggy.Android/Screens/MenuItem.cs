/*
 * A single line of bitmap-font text with a position, colour (white by default), click Action and
 * hover flag. It can report the screen area its text covers and draw itself with a supplied
 * SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.BitmapFonts;
using MonoGame.Extended.Shapes;
using Color = Microsoft.Xna.Framework.Color;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Froggy.Android.Screens
{
    public class MenuItem
    {
        private readonly BitmapFont _font;

        public MenuItem(string text, BitmapFont font)
        {
            _font = font;
            Text = text;
            Color = Color.White;
        }

        public string Text { get; set; }

        public Vector2 Position { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// Recomputed on every read from the current Position and the measured Text, so the area
        /// follows text or position changes without extra bookkeeping.
        /// </summary>
        public RectangleF BoundingRectangle => new RectangleF(Position, _font.MeasureString(Text));

        public System.Action Action { get; set; }

        public bool IsHovered { get; set; }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(_font, Text, Position, Color);
        }
    }
}
