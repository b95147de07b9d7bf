// Stand-in for SpriterDotNet (not served here): reads a .scml file (folders, files, entities, animations, mainline, timelines).
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SpriterDotNet
{
    internal static class SpriterReader
    {
        internal static Spriter Read(Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            var spriter = new Spriter();
            // Files of type sound are dropped here, while the library's reader keeps sound files.
            foreach (var folder in root.Elements("folder"))
                foreach (var file in folder.Elements("file").Where(f => (string)f.Attribute("type") != "sound"))
                    spriter.Files.Add(new SpriterFile
                    {
                        FolderId = I(folder, "id", 0), Id = I(file, "id", 0), Name = (string)file.Attribute("name"),
                        PivotX = F(file, "pivot_x", 0), PivotY = F(file, "pivot_y", 1)
                    });

            foreach (var e in root.Elements("entity"))
            {
                var entity = new SpriterEntity();
                foreach (var a in e.Elements("animation"))
                {
                    var animation = new SpriterAnimation
                    {
                        Name = (string)a.Attribute("name"), Length = F(a, "length", 0),
                        Looping = (string)a.Attribute("looping") != "false"
                    };
                    foreach (var k in a.Element("mainline").Elements("key"))
                    {
                        var key = new MainlineKey { Time = F(k, "time", 0) };
                        // Only object_ref entries are read. Bone references, and with them bone
                        // hierarchies, are ignored here, while the library's reader loads them.
                        foreach (var r in k.Elements("object_ref").OrderBy(r => I(r, "z_index", 0)))
                            key.Refs.Add((I(r, "timeline", 0), I(r, "key", 0)));
                        animation.Mainline.Add(key);
                    }
                    foreach (var t in a.Elements("timeline"))
                        animation.Timelines[I(t, "id", 0)] = t.Elements("key").OrderBy(k => I(k, "id", 0)).Select(k => new TimelineKey
                        {
                            Time = F(k, "time", 0), Spin = I(k, "spin", 1), Object = ReadObject(spriter, k.Element("object"))
                        }).ToList();
                    entity.Animations.Add(animation);
                }
                spriter.Entities.Add(entity);
            }
            return spriter;
        }

        private static SpriterObject ReadObject(Spriter spriter, XElement o)
        {
            if (o == null) return null;
            var obj = new SpriterObject { FolderId = I(o, "folder", 0), FileId = I(o, "file", 0) };
            var file = spriter.Files.First(f => f.FolderId == obj.FolderId && f.Id == obj.FileId);
            obj.X = F(o, "x", 0);
            obj.Y = F(o, "y", 0);
            obj.Angle = F(o, "angle", 0);
            obj.ScaleX = F(o, "scale_x", 1);
            obj.ScaleY = F(o, "scale_y", 1);
            obj.Alpha = F(o, "a", 1);
            obj.PivotX = F(o, "pivot_x", file.PivotX);
            obj.PivotY = F(o, "pivot_y", file.PivotY);
            return obj;
        }

        private static float F(XElement e, string name, float fallback) =>
            e.Attribute(name) is XAttribute a ? float.Parse(a.Value, CultureInfo.InvariantCulture) : fallback;

        private static int I(XElement e, string name, int fallback) =>
            e.Attribute(name) is XAttribute a ? int.Parse(a.Value, CultureInfo.InvariantCulture) : fallback;
    }
}
