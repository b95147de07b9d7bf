/*
 * Plays one sound effect at the user's sound level, with the pitch shift given at construction and
 * a centred pan.
 */
using Microsoft.Xna.Framework.Audio;

namespace Froggy.Android.Entities.Components
{
    public class SoundComponent: BaseEntityComponent
    {
        private readonly SoundEffect _sound;
        private float _shift;

        public SoundComponent(SoundEffect sound, float shift=0)
        {
            _sound = sound;
            _shift = shift;
        }

        public void Play()
        {
            _sound.Play(FroggyGame.UserData.GetSoundLevel(), _shift, 0);
        }

        /// <summary>
        /// v scales the user's level: 0.5 with a level of 0.8 plays at 0.4.
        /// </summary>
        internal void Play(float v)
        {
            _sound.Play(FroggyGame.UserData.GetSoundLevel() * v, _shift, 0);
        }
    }
}
