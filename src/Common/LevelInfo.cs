/*
 * Plain data for one level as LevelsManager reads it from JSON: a name, a background, captioned
 * jump points and the picture shown once the level is passed, with where it is placed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Froggy.Common
{
    public class LevelInfo
    {
        public string Name { get; set; }

        public string Background { get; set; }

        public IEnumerable<JumpPoint> JumpPoints { get; set; }

        public LevelResult Result { get; set; }
    }

    public class JumpPoint
    {
        public Vector2 Position { get; set; }

        public string Caption { get; set; }
    }

    /// <summary>
    ///     Картинка, которая открывается после прохождения уровня
    /// </summary>
    public class LevelResult
    {
        public string Image { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 RaysOffset { get; set; }
    }
}
