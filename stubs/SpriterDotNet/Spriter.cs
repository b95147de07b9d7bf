// Stand-in for SpriterDotNet (not served here): the data of a .scml file and the sprites of one animation frame.
using System.Collections.Generic;
using System.Linq;

namespace SpriterDotNet
{
    /// <summary>Settings for the provider factory; this stand-in has none.</summary>
    public class Config
    {
    }

    /// <summary>A whole .scml file.</summary>
    public class Spriter
    {
        public List<SpriterEntity> Entities { get; } = new List<SpriterEntity>();
        internal List<SpriterFile> Files { get; } = new List<SpriterFile>();
    }

    internal class SpriterFile
    {
        internal int FolderId, Id;
        internal string Name;
        internal float PivotX, PivotY;
    }

    /// <summary>One character of the file (the frog, the dust, the fly) with its animations.</summary>
    public class SpriterEntity
    {
        internal List<SpriterAnimation> Animations { get; } = new List<SpriterAnimation>();
    }

    public class SpriterAnimation
    {
        public string Name { get; internal set; }
        public bool Looping { get; set; }
        internal float Length;
        internal List<MainlineKey> Mainline { get; } = new List<MainlineKey>();
        internal Dictionary<int, List<TimelineKey>> Timelines { get; } = new Dictionary<int, List<TimelineKey>>();

        /// <summary>Fills sprites with fresh copies of the objects shown at time (ms), interpolated linearly between timeline keys.</summary>
        internal void Sample(float time, List<SpriterObject> sprites)
        {
            sprites.Clear();
            var main = Mainline.LastOrDefault(k => k.Time <= time) ?? Mainline[0];
            foreach (var (timeline, key) in main.Refs)
            {
                var keys = Timelines[timeline];
                var a = keys[key];
                var b = key + 1 < keys.Count ? keys[key + 1] : Looping ? keys[0] : null;
                if (b == null || b == a)
                {
                    sprites.Add(a.Object.Copy());
                    continue;
                }
                var bTime = b.Time > a.Time ? b.Time : b.Time + Length;
                var f = System.Math.Clamp((time - a.Time) / (bTime - a.Time), 0f, 1f);
                sprites.Add(Lerp(a, b.Object, f));
            }
        }

        private static SpriterObject Lerp(TimelineKey from, SpriterObject b, float f)
        {
            var a = from.Object;
            var angle = a.Angle;
            if (from.Spin != 0)
            {
                var to = b.Angle;
                if (from.Spin > 0 && to < a.Angle) to += 360;
                if (from.Spin < 0 && to > a.Angle) to -= 360;
                angle = a.Angle + (to - a.Angle) * f;
            }
            var o = a.Copy();
            o.X += (b.X - a.X) * f;
            o.Y += (b.Y - a.Y) * f;
            o.Angle = angle;
            o.ScaleX += (b.ScaleX - a.ScaleX) * f;
            o.ScaleY += (b.ScaleY - a.ScaleY) * f;
            o.Alpha += (b.Alpha - a.Alpha) * f;
            o.PivotX += (b.PivotX - a.PivotX) * f;
            o.PivotY += (b.PivotY - a.PivotY) * f;
            return o;
        }
    }

    internal class MainlineKey
    {
        internal float Time;
        internal List<(int Timeline, int Key)> Refs { get; } = new List<(int, int)>();
    }

    internal class TimelineKey
    {
        internal float Time;
        internal int Spin;
        internal SpriterObject Object;
    }

    /// <summary>What the animator shows now: the sprites of the current frame, back to front.</summary>
    public class FrameData
    {
        public List<SpriterObject> SpriteData { get; } = new List<SpriterObject>();
    }

    /// <summary>One sprite in a frame, in Spriter space: y up, angle in degrees counter-clockwise.</summary>
    public class SpriterObject
    {
        internal int FolderId;
        public int FileId { get; internal set; }
        internal float X, Y, PivotX, PivotY;
        public float Angle { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float Alpha { get; set; } = 1;

        internal SpriterObject Copy() => (SpriterObject)MemberwiseClone();
    }
}
