/*
 * Builds a particle effect with one emitter per texture and advances it each frame through the
 * static Process. Every emitter gets the same release setup: one particle per release from a pool
 * of qty, each living 4.5 seconds, with random speed, spin, size, opacity and mass. Particles are
 * then aged through a constant white colour, a vortex, a fast fade, steady rotation and linear
 * gravity along negative Y. Without a profile from the caller, each emitter gets its own
 * CustomRingProfile, which spawns particles on a 120-unit ring and sends them outward.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Particles;
using MonoGame.Extended.Particles.Modifiers;
using MonoGame.Extended.Particles.Modifiers.Interpolators;
using MonoGame.Extended.Particles.Profiles;
using MonoGame.Extended.TextureAtlases;
using RotationModifier = MonoGame.Extended.Particles.Modifiers.RotationModifier;
using Microsoft.Xna.Framework.Graphics;

namespace Froggy.Android.Entities.Components
{
    public class ParticleComponent : BaseEntityComponent
    {
        public readonly ParticleEffect ParticleEffect;

        /// <summary>
        /// Seeds differ per emitter: index i plus 1 plus a random 0–7999. The first texture gets
        /// 1–8000 and the third 3–8002, so emitters usually draw different random sequences.
        /// </summary>
        public ParticleComponent(Texture2D[] textures, int qty, Profile profile = null)
        {
            var rnd = new Random();
            ParticleEffect = new ParticleEffect
            {
                Emitters = textures.Select((x, i) => CreateEmitter(x, qty, i + 1 + rnd.Next(8000),profile)).ToArray()
            };
        }

        private static ParticleEmitter CreateEmitter(Texture2D texture, int qty, int seed, Profile profile = null)
        {
            // A profile passed in is reused by every emitter. Only the fallback creates a separate
            // ring profile per emitter, seeded with that emitter's seed.
            var emitterProfile = profile ??
                           new CustomRingProfile(seed)
                           {
                               Radiate =Profile.CircleRadiation.Out,
                               Radius = 120
                           };
            // qty is the emitter's capacity, the most particles it keeps alive at once, and each
            // lives 4.5 seconds.
            var emitter = new ParticleEmitter(new TextureRegion2D(texture), qty, TimeSpan.FromSeconds(4.5), emitterProfile)
            {
               
                Parameters = new ParticleReleaseParameters
                {
                    Quantity = 1,
                    Speed = new Range<float>(300.0f, 450.0f),
                    Rotation = new Range<float>(-2, 2),
                    Scale = new Range<float>(15f, 80),
                    Opacity = new Range<float>(0.5f, 1),
                    Mass = new Range<float>(-1,3)
                },
                
                Modifiers = new IModifier[]
                {
                    new AgeModifier
                    {
                        Interpolators = new IInterpolator[]
                        {
                            new ColorInterpolator
                            {
                                // Hue 0, saturation 0 and lightness 1 at both ends, so particles
                                // stay pure white as they age.
                                InitialColor = new HslColor(0, 0, 1),
                                FinalColor = new HslColor(0, 0, 1)
                            }
                        }
                    },
                    new VortexModifier(),
                    new OpacityFastFadeModifier(),
                    new RotationModifier
                    {
                        RotationRate = -5.1f
                    },
                    new LinearGravityModifier
                    {
                        Direction=-Vector2.UnitY,
                        Strength = 180.0f
                    }
                }
            };
            return emitter;
        }

        public bool IsVisible { get; set; }

        /// <summary>
        /// Components whose dependencies are not satisfied are skipped and their effect does not
        /// advance. Others advance by the frame's elapsed seconds, about 0.0167 at 60 frames per
        /// second.
        /// </summary>
        public static void Process(ParticleComponent[] components, GameTime gameTime)
        {
            foreach (var component in components)
            {
                if (component.IsDependencySatisfied)
                {
                    component.ParticleEffect.Update((float) gameTime.ElapsedGameTime.TotalSeconds);
                }
            }
        }

        
    }

    /// <summary>
    /// Ring emission profile with its own seeded FastRandom, so emitters built with different seeds
    /// place particles independently.
    /// </summary>
    public class CustomRingProfile : Profile
    {
        public readonly FastRandom InnerRandom;

        public float Radius { get; set; }

        public CircleRadiation Radiate { get; set; }

        public CustomRingProfile(int seed)
        {
            InnerRandom = new FastRandom(seed);
        }

        /// <summary>
        ///     Gets the offset and heading.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="heading">The heading.</param>
        public override void GetOffsetAndHeading(out Vector2 offset, out Vector2 heading)
        {
            // Example with Radius 120 and heading (0.6, 0.8): Out starts the particle at (72, 96)
            // moving away from the centre. In starts it at (−72, −96), still moving along (0.6,
            // 0.8), so it travels toward the centre.
            InnerRandom.NextUnitVector(out heading);
            switch (Radiate)
            {
                case CircleRadiation.In:
                    offset = new Vector2(-heading.X * Radius, -heading.Y * Radius);
                    break;
                case CircleRadiation.Out:
                    offset = new Vector2(heading.X * Radius, heading.Y * Radius);
                    break;
                // None keeps the ring position but draws a new heading from the base Profile's
                // Random, so the direction is unrelated to where the particle starts.
                case CircleRadiation.None:
                    offset = new Vector2(heading.X * Radius, heading.Y * Radius);
                    Random.NextUnitVector(out heading);
                    break;
                // Any other enum value throws rather than leaving offset unassigned.
                default:
                    throw new ArgumentOutOfRangeException($"{Radiate} is not supported");
            }
        }
    }
}
