// Stand-in for MonoGame.Extended (not served here): releases particles on trigger (up to its capacity), then ages, modifies and moves them until their term ends.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using MonoGame.Extended.Particles.Modifiers;
using MonoGame.Extended.Particles.Profiles;
using MonoGame.Extended.TextureAtlases;

namespace MonoGame.Extended.Particles;

public class ParticleEmitter
{
    private static readonly FastRandom Random = new FastRandom(System.Random.Shared.Next());

    private readonly int _capacity;
    private readonly float _term;
    private readonly Profile _profile;
    private float _time;

    public ParticleEmitter(TextureRegion2D textureRegion, int capacity, TimeSpan term, Profile profile)
    {
        TextureRegion = textureRegion;
        _capacity = capacity;
        _term = (float)term.TotalSeconds;
        _profile = profile;
    }

    public ParticleReleaseParameters Parameters { get; set; } = new ParticleReleaseParameters();

    public IModifier[] Modifiers { get; set; } = Array.Empty<IModifier>();

    internal TextureRegion2D TextureRegion { get; }

    internal List<Particle> Particles { get; } = new List<Particle>();

    internal void Trigger(Vector2 position)
    {
        for (var i = 0; i < Parameters.Quantity && Particles.Count < _capacity; i++)
        {
            _profile.GetOffsetAndHeading(out var offset, out var heading);
            // Every particle starts white here, whereas the library's emitter takes each
            // particle's colour from the release parameters.
            Particles.Add(new Particle
            {
                Inception = _time,
                Position = position + offset,
                Velocity = heading * Next(Parameters.Speed),
                Color = Color.White,
                Opacity = Next(Parameters.Opacity),
                Scale = Next(Parameters.Scale),
                Rotation = Next(Parameters.Rotation),
                Mass = Next(Parameters.Mass)
            });
        }
    }

    internal void Update(float elapsedSeconds)
    {
        _time += elapsedSeconds;
        foreach (var particle in Particles)
            particle.Age = (_time - particle.Inception) / _term;
        Particles.RemoveAll(particle => particle.Age >= 1);
        foreach (var particle in Particles)
        {
            foreach (var modifier in Modifiers)
                modifier.Update(elapsedSeconds, particle);
            particle.Position += particle.Velocity * elapsedSeconds;
        }
    }

    private static float Next(Range<float> range) => Random.NextSingle(range.Min, range.Max);
}
