// Stand-in for SpriterDotNet (not served here): the provider factory, which holds the sprites a content loader filled in.
using System.Collections.Generic;

namespace SpriterDotNet.Providers
{
    public class DefaultProviderFactory<TSprite, TSound>
    {
        /// <summary>Sprites by (folder id, file id) of the .scml.</summary>
        internal Dictionary<(int Folder, int File), TSprite> Sprites { get; } = new Dictionary<(int, int), TSprite>();

        // config and initialize are taken as the callers pass them; there is nothing to set up here.
        public DefaultProviderFactory(Config config, bool initialize)
        {
        }
    }
}
