// Stand-in for MonoGame.Extended (not served here): a set of emitters triggered and updated together.
using System;
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.Particles;

public class ParticleEffect
{
    public ParticleEmitter[] Emitters { get; set; } = Array.Empty<ParticleEmitter>();

    public void Trigger(Vector2 position)
    {
        foreach (var emitter in Emitters)
            emitter.Trigger(position);
    }

    public void Update(float elapsedSeconds)
    {
        foreach (var emitter in Emitters)
            emitter.Update(elapsedSeconds);
    }
}
