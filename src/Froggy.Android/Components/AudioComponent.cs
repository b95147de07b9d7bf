/*
 * Game component bound to FroggyGame that adds nothing beyond what EngineComponent already gives.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Froggy.Android.Components
{
    public class AudioComponent: EngineComponent
    {
       
        public AudioComponent(FroggyGame game) : base(game)
        {
        }
    }
}
