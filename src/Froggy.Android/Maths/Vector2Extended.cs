using Microsoft.Xna.Framework;

namespace Froggy.Android.Maths
{
    public static class Vector2Extended
    {
        /// <summary>
        ///     Ограничивает каждую составляющую вектора по модулю
        /// </summary>
        public static Vector2 Limit(Vector2 vector, Vector2 max)
        {
            return new Vector2(MathHelper.Clamp(vector.X, -max.X, max.X), MathHelper.Clamp(vector.Y, -max.Y, max.Y));
        }
    }
}
