// Stand-in for SpriterDotNet.MonoGame.Content (not served here): loads a .scml copied into the content folder and the textures built beside it.
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SpriterDotNet.Providers;

namespace SpriterDotNet.MonoGame.Content
{
    public class SpriterContentLoader
    {
        private readonly ContentManager _content;
        private readonly string _directory;

        /// <param name="scmlPath">Content path of the .scml without extension, e.g. "Sprites/Fly/Fly".</param>
        public SpriterContentLoader(ContentManager content, string scmlPath)
        {
            _content = content;
            _directory = Path.GetDirectoryName(scmlPath);
            using (var stream = TitleContainer.OpenStream(Path.Combine(content.RootDirectory, scmlPath + ".scml")))
                Spriter = SpriterReader.Read(stream);
        }

        public Spriter Spriter { get; }

        /// <summary>Loads every image of the file (its name is relative to the .scml's folder) into the factory.</summary>
        public void Fill(DefaultProviderFactory<ISprite, SoundEffect> factory)
        {
            foreach (var file in Spriter.Files)
            {
                var texture = _content.Load<Texture2D>(Path.Combine(_directory, Path.ChangeExtension(file.Name, null)));
                factory.Sprites[(file.FolderId, file.Id)] = new TextureSprite(texture);
            }
        }
    }
}
