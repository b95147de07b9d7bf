// Stand-in for SpriterDotNet.MonoGame (not served here): plays one entity's animations and draws the current frame with a SpriteBatch.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using SpriterDotNet.Providers;

namespace SpriterDotNet.MonoGame
{
    /// <summary>
    /// Update advances the time and computes FrameData when the frame changed; callers may change FrameData's sprites;
    /// Draw draws FrameData as it stands. Play and Progress only move the time: the frame follows on the next Update.
    /// </summary>
    public class MonoGameAnimator
    {
        private readonly SpriterEntity _entity;
        private readonly DefaultProviderFactory<ISprite, SoundEffect> _sprites;
        private readonly Stack<SpriteDrawInfo> _drawInfoPool;
        private float _time;
        private SpriterAnimation _sampledAnimation;
        private float _sampledTime;

        public MonoGameAnimator(SpriterEntity entity, DefaultProviderFactory<ISprite, SoundEffect> providerFactory, Stack<SpriteDrawInfo> drawInfoPool)
        {
            _entity = entity;
            _sprites = providerFactory;
            _drawInfoPool = drawInfoPool;
            Play(entity.Animations[0].Name);
            Sample();
        }

        /// <summary>Raised with the animation's name each time it reaches its end (a looping one at every loop).</summary>
        public event Action<string> AnimationFinished;

        public SpriterAnimation CurrentAnimation { get; private set; }
        public FrameData FrameData { get; } = new FrameData();
        public float Speed { get; set; } = 1;
        public Vector2 Position { get; set; }
        /// <summary>A negative X mirrors the drawing.</summary>
        public Vector2 Scale { get; set; } = Vector2.One;
        public Color Color { get; set; } = Color.White;

        /// <summary>Time in the current animation, 0..1 of its length.</summary>
        public float Progress
        {
            get => _time / CurrentAnimation.Length;
            set => _time = MathHelper.Clamp(value, 0, 1) * CurrentAnimation.Length;
        }

        /// <summary>Starts the named animation from its beginning.</summary>
        public void Play(string name)
        {
            CurrentAnimation = _entity.Animations.First(a => a.Name == name);
            _time = 0;
        }

        /// <summary>No blending here: switches at once.</summary>
        public void Transition(string name, float totalTransitionTime) => Play(name);

        public void Update(float elapsedMilliseconds)
        {
            var animation = CurrentAnimation;
            var before = _time;
            _time += elapsedMilliseconds * Speed;
            if (animation.Looping)
            {
                // A handler that plays another animation (or restarts this one) ends the loop.
                while (animation.Length > 0 && _time >= animation.Length && CurrentAnimation == animation)
                {
                    _time -= animation.Length;
                    AnimationFinished?.Invoke(animation.Name);
                }
            }
            else if (_time >= animation.Length)
            {
                _time = animation.Length;
                if (before < animation.Length)
                    AnimationFinished?.Invoke(animation.Name);
            }
            if (CurrentAnimation != _sampledAnimation || _time != _sampledTime)
                Sample();
        }

        // An unchanged frame is kept as it is, with the changes callers made to its sprites (a held Catch frame's tongue).
        private void Sample()
        {
            _sampledAnimation = CurrentAnimation;
            _sampledTime = _time;
            CurrentAnimation.Sample(_time, FrameData.SpriteData);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            var info = _drawInfoPool.Count > 0 ? _drawInfoPool.Pop() : new SpriteDrawInfo();
            foreach (var sprite in FrameData.SpriteData)
            {
                if (sprite.Alpha <= 0 || !(_sprites.Sprites.TryGetValue((sprite.FolderId, sprite.FileId), out var s) && s is TextureSprite ts))
                    continue;
                Place(sprite, ts.Texture, info);
                spriteBatch.Draw(info.Texture, info.Position, null, info.Color, info.Rotation, info.Origin, info.Scale, info.Effects, 0);
            }
            _drawInfoPool.Push(info);
        }

        // Spriter space (y up, degrees counter-clockwise) to screen space, under Position and Scale.
        // A mirror (negative scale) of the whole or of the sprite becomes a SpriteEffects flip with the rotation reversed.
        private void Place(SpriterObject sprite, Texture2D texture, SpriteDrawInfo info)
        {
            var rotation = -MathHelper.ToRadians(sprite.Angle);
            var flipX = sprite.ScaleX < 0;
            var flipY = sprite.ScaleY < 0;
            if (Scale.X < 0) { rotation = -rotation; flipX = !flipX; }
            if (Scale.Y < 0) { rotation = -rotation; flipY = !flipY; }

            var origin = new Vector2(sprite.PivotX * texture.Width, (1 - sprite.PivotY) * texture.Height);
            if (flipX) origin.X = texture.Width - origin.X;
            if (flipY) origin.Y = texture.Height - origin.Y;

            info.Texture = texture;
            info.Position = Position + new Vector2(sprite.X * Scale.X, -sprite.Y * Scale.Y);
            info.Rotation = rotation;
            info.Origin = origin;
            info.Scale = new Vector2(Math.Abs(sprite.ScaleX * Scale.X), Math.Abs(sprite.ScaleY * Scale.Y));
            info.Color = Color * sprite.Alpha;
            info.Effects = (flipX ? SpriteEffects.FlipHorizontally : SpriteEffects.None) | (flipY ? SpriteEffects.FlipVertically : SpriteEffects.None);
        }
    }
}
