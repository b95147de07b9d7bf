/*
 * Runs the end-of-level popup over the in-game screen with its own entity system. Init builds the
 * overlay and panel rectangles, the stopped timer, the star entities, the system and the three
 * buttons; Reset hides everything again and rebuilds the stars, and needs Init first because it
 * touches the buttons. Start stores the score and starts the timer, and from then on Update drives
 * every fade, star flight, sound and ray spin from the elapsed timer time. Draw fills the dimming
 * overlay and the dark panel first, then draws the entities above them.
 */
using System;
using System.Linq;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Entities.Factories;
using Froggy.Android.Managers;
using Froggy.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended;
using MonoGame.Extended.Screens;
using MonoGame.Extended.Shapes;
using MonoGame.Extended.Timers;

namespace Froggy.Android.Screens.GUI
{
    public class LevelEndPopupScreen
    {
        private readonly FroggyGame _game;
        private readonly InGameScreen _inGameScreen;
        private RectangleF _overlay;
        private RectangleF _background;
        private Color _overlayColor;
        private Color _backgroundColor;
        private CountdownTimer _timer;
        private Entity[] _scoreStarsHolders;
        private Entity[] _scoreStars;
        private Entity _rays;
        private Entity _backButton;
        private Entity _restartButton;
        private Entity _nextButton;
        private SoundEffect _starSound;
        private EntityComponentSystem _ecs;

        /// <summary>
        /// Holder positions relative to the panel's left edge; with the panel at x 350 the holders
        /// land at x 475, 640 and 805, and 640 is the middle of both the 580-wide panel and the
        /// 1280-wide overlay.
        /// </summary>
        internal readonly Vector2[] ScoreStarsHoldersPositions = new[]
        {
            new Vector2(125, 160),
            new Vector2(290, 140),
            new Vector2(455, 160),
        };

        /// <summary>
        /// Outer holders lean 19 degrees outwards and the middle one is upright.
        /// </summary>
        internal readonly float[] ScoreStarsHoldersRotation = new[]
        {
            MathHelper.ToRadians(-19),
            MathHelper.ToRadians(0),
            MathHelper.ToRadians(19),
        };

        /// <summary>
        /// The middle holder is full size, the outer ones 0.7.
        /// </summary>
        internal readonly float[] ScoreStarsHoldersScales = new[]
        {
            0.7f,
            1f,
            0.7f,
        };

        public bool IsVisible { get; set; }

        public LevelEndPopupScreen(FroggyGame game, InGameScreen inGameScreen)
        {
            _game = game;
            _inGameScreen = inGameScreen;
            _ecs = new EntityComponentSystem(game, inGameScreen);
        }

        public void Reset()
        {
            IsVisible = false;
            _overlayColor = Color.FromNonPremultiplied(0, 0, 0, 0);
            _backgroundColor = Color.FromNonPremultiplied(0, 0, 0, 0);
            _backButton.GetFirstComponent<SpriteComponent>().Alpha = 0;
            _restartButton.GetFirstComponent<SpriteComponent>().Alpha = 0;
            _nextButton.GetFirstComponent<SpriteComponent>().Alpha = 0;
            _rays.GetFirstComponent<SpriteComponent>().Alpha = 0;
            // A new stopped timer puts the elapsed time back at zero, so Update shows nothing
            // until Start runs.
            _timer = new CountdownTimer(10);
            _timer.Stop();
            InitScoreStars();
        }

        /// <summary>
        /// Last progress value of each star, read in Update so the star sound plays only on the
        /// frame progress reaches 1.
        /// </summary>
        private float[] _starProgress = new float[3];

        public void Init()
        {
            // Overlay covers the 1280 by 800 virtual screen; the panel is a 580-wide column
            // starting at x 350.
            _overlay = new RectangleF(0, 0, 1280, 800);
            _background = new RectangleF(350, 0, 580, 800);
            _overlayColor = Color.FromNonPremultiplied(0, 0, 0, 0);
            _backgroundColor = Color.FromNonPremultiplied(0, 0, 0, 0);
            _timer = new CountdownTimer(10);
            _timer.Stop();
            InitScoreStars();
            // Star entities are created before the system is initialized, the buttons after.
            _ecs.Initialize();
            InitButtons();
        }

        private void InitButtons()
        {
            // Button positions are offsets from the panel's top-left corner (350, 0), so this one
            // lands at (550, 480), restart at (550, 565) and next at (686, 520).
            _backButton = GuiFactory.CreateButton(_ecs, "backButton",
                _game.Content.Load<Texture2D>("Menu/Button-Grid"), _background.Location + new Vector2(200, 480),
                () => 
                {
                    _inGameScreen.ShowWithTransition<LevelPickerScreen>(true, true);
                });
            _backButton.GetFirstComponent<SpriteComponent>().Alpha = 0;
            FxFactory.AddBubbleClickAnimation(_backButton);
            FxFactory.AddOnClickSound(_backButton, _game.Content.Load<SoundEffect>("Sound/bloob"), 0.2f, 0.6f);
            
            _restartButton = GuiFactory.CreateButton(_ecs, "restartButton",
                _game.Content.Load<Texture2D>("Menu/Button-Again"), _background.Location + new Vector2(200, 565),
                () =>
                {
                    _inGameScreen.Reset();
                    // Reloads the same level; once loading finishes, the level picker screen moves
                    // into the in-game screen.
                    _inGameScreen.ScreenManager.FindScreen<InGameScreen>().LoadLevel(_inGameScreen.CurrentLevel, () =>
                    {
                        _inGameScreen.ScreenManager.FindScreen<LevelPickerScreen>().ShowWithTransition<InGameScreen>(true, true);
                    });
                });
            _restartButton.GetFirstComponent<SpriteComponent>().Alpha = 0;
            FxFactory.AddBubbleClickAnimation(_restartButton);
            FxFactory.AddOnClickSound(_restartButton, _game.Content.Load<SoundEffect>("Sound/bloob"), 0.2f,
                0.6f);
            
            _nextButton = GuiFactory.CreateButton(_ecs, "nextButton",
                _game.Content.Load<Texture2D>("Menu/Button-Next"), _background.Location + new Vector2(336, 520),
                () =>
                {
                    var levels = _game.LevelsManager.Levels.ToArray();
                    // The current level is found by name among all levels, and the next one is the
                    // following entry.
                    int idx = Array.FindIndex(levels, l => _inGameScreen.CurrentLevel.Name == l.Name);
                    var level = levels.ElementAtOrDefault(idx + 1);

                    // After the last level ElementAtOrDefault returns null, so the player goes
                    // back to the level picker.
                    if (level == null)
                    {
                        _inGameScreen.ShowWithTransition<LevelPickerScreen>(true, true);
                        return;
                    }

                    _inGameScreen.Reset();
                    _inGameScreen.ScreenManager.FindScreen<InGameScreen>().LoadLevel(level, () =>
                    {
                        _inGameScreen.ScreenManager.FindScreen<LevelPickerScreen>().ShowWithTransition<InGameScreen>(true, true);
                    });
                });
            _nextButton.GetFirstComponent<SpriteComponent>().Alpha = 0;
            FxFactory.AddBubbleClickAnimation(_nextButton);
            FxFactory.AddOnClickSound(_nextButton, _game.Content.Load<SoundEffect>("Sound/bloob"), 0.2f,
                0.6f);
        }

        /// <summary>
        /// Rebuilds the rays, three holders and three stars; each factory first removes an entity
        /// of the same name, so repeated Reset calls do not leave copies behind.
        /// </summary>
        private void InitScoreStars()
        {
            _starSound = _game.Content.Load<SoundEffect>("Sound/star");
            _rays = RaysFactory();
            _scoreStarsHolders = Enumerable.Range(0, 3).Select(ScoreStarHolderFactory).ToArray();
            for (var i = 0; i < _scoreStarsHolders.Length; i++)
            {
                var e = _scoreStarsHolders[i];
                e.GetFirstComponent<PositionComponent>().Position = ScoreStarsHoldersPositions[i] + new Vector2(_background.Left, 0);
                var sprite = e.GetFirstComponent<SpriteComponent>();
                sprite.Rotation = ScoreStarsHoldersRotation[i];
                sprite.Scale = new Vector2(ScoreStarsHoldersScales[i]);
            }

            _scoreStars = Enumerable.Range(0, 3).Select(ScoreStarFactory).ToArray();
            // The rays sit behind the middle holder.
            _rays.GetFirstComponent<PositionComponent>().Position = _scoreStarsHolders[1].Position;
            _rays.GetFirstComponent<SpriteComponent>().Alpha = 0;
        }

        private Entity RaysFactory()
        {
            const string entityName = "ScoreRays";

            var entity = _ecs.Entities.GetEntityByName(entityName);
            if (entity != null)
            {
                _ecs.Entities.Remove(entity);
            }

            entity = _ecs.CreateEntity(entityName);
            PositionComponent positionComponent = new PositionComponent();
            entity.AttachComponent(positionComponent);
            SpriteComponent spriteComponent = new SpriteComponent(_game.Content.Load<Texture2D>("Sprites/rays"))
            {
                Scale = new Vector2(0.7f),
            };
            entity.AttachComponent(spriteComponent);

            return entity;
        }

        private Entity ScoreStarHolderFactory(int id)
        {
            var entityName = $"ScoreStarHolder{id}";

            var entity = _ecs.Entities.GetEntityByName(entityName);
            if (entity != null)
            {
                _ecs.Entities.Remove(entity);
            }

            entity = _ecs.CreateEntity(entityName);
            entity.AttachComponent(new PositionComponent());
            // Holders start as black, fully transparent silhouettes of the star sprite.
            SpriteComponent spriteComponent =
                new SpriteComponent(_game.Content.Load<Texture2D>("Sprites/score-star"))
                {
                    Color = Color.Black,
                    Alpha = 0,
                };
            entity.AttachComponent(spriteComponent);

            return entity;
        }

        private Entity ScoreStarFactory(int id)
        {
            var entityName = $"ScoreStar{id}";

            var entity = _ecs.Entities.GetEntityByName(entityName);
            if (entity != null)
            {
                _ecs.Entities.Remove(entity);
            }

            entity = _ecs.CreateEntity(entityName);
            PositionComponent positionComponent = new PositionComponent();
            entity.AttachComponent(positionComponent);
            // Stars start hidden at double size in the centre of the panel and fly to their
            // holders from there.
            SpriteComponent spriteComponent =
                new SpriteComponent(_game.Content.Load<Texture2D>("Sprites/score-star"))
                {
                    Alpha = 0,
                    Scale = new Vector2(2),
                };
            positionComponent.Position = _background.Center;
            entity.AttachComponent(spriteComponent);

            return entity;
        }

        public void Update(GameTime gameTime)
        {
            _timer.Update(gameTime);
            // Overlay fades in over the first 500 ms up to alpha 150; at 250 ms the ratio is 0.5
            // and SmoothStep gives 75.
            var overlayAlpha = (float) Math.Min(500, _timer.CurrentTime.TotalMilliseconds) / 500;
            var overlayFinalAlpha = (int) Math.Round(MathHelper.SmoothStep(0, 150, overlayAlpha));
            _overlayColor = Color.FromNonPremultiplied(0, 0, 0, overlayFinalAlpha);

            // The panel fades over the first 1000 ms up to alpha 160, and buttons and holders
            // follow the same ratio.
            var bgAlpha = (float) Math.Min(1000, _timer.CurrentTime.TotalMilliseconds) / 1000;
            var bgFinalAlpha = (int) Math.Round(MathHelper.SmoothStep(0, 160, bgAlpha));
            _backgroundColor = Color.FromNonPremultiplied(0, 0, 0, bgFinalAlpha);

            var btnAlpha = MathHelper.SmoothStep(0, 1, bgAlpha);
            _backButton.GetFirstComponent<SpriteComponent>().Alpha = btnAlpha;
            _nextButton.GetFirstComponent<SpriteComponent>().Alpha = btnAlpha;
            _restartButton.GetFirstComponent<SpriteComponent>().Alpha = btnAlpha;

            foreach (var entity in _scoreStarsHolders)
                entity.GetFirstComponent<SpriteComponent>().Alpha = bgAlpha;

            // Only as many stars as the score animate; the rest stay hidden.
            for (var i = 0; i < _score; i++)
            {
                var star = _scoreStars[i];
                var offset = i * 350;
                // Star i starts 1000 + 350 * i ms in and takes 600 ms, so star 0 runs 1000 to
                // 1600, star 1 1350 to 1950, star 2 1700 to 2300; values above 1 are clamped by
                // SmoothStep.
                var alpha = _timer.CurrentTime.TotalMilliseconds < 1000 + offset
                    ? 0
                    : (_timer.CurrentTime.TotalMilliseconds - 1000 - offset) / 600;
                // Eases from the star's current position each frame, not from a fixed start point.
                star.GetFirstComponent<PositionComponent>().Position = Vector2.SmoothStep(star.Position,
                    _scoreStarsHolders[i].GetFirstComponent<PositionComponent>().Position, (float) alpha);

                if (alpha >= 1 && _starProgress[i] < 1)
                {
                    // Played once per star when progress crosses 1; pan (i - 1) * 0.3 gives left,
                    // centre and right, and the middle star is pitched down.
                    _starSound.Play(FroggyGame.UserData.GetSoundLevel(), i == 1 ? -0.2f : 0.0f, (i - 1) * 0.3f);
                }
                _starProgress[i] = (float) alpha;

                // Shrinks from 2 to 0.05 below the holder's scale, so the star sits just inside
                // its holder.
                star.GetFirstComponent<SpriteComponent>().Scale = new Vector2(
                    MathHelper.SmoothStep(2, ScoreStarsHoldersScales[i] - 0.05f, (float) alpha));
                star.GetFirstComponent<SpriteComponent>().Alpha =
                    MathHelper.SmoothStep(0, 1, (float) alpha);
                // Stars 0 and 2 start at -90 degrees, star 1 at +90, and all turn to their
                // holder's angle.
                star.GetFirstComponent<SpriteComponent>().Rotation = MathHelper.SmoothStep(
                    MathHelper.ToRadians(90 * (i % 2 != 0 ? 1 : -1)),
                    ScoreStarsHoldersRotation[i], (float) alpha);
            }

            // With all three stars the rays fade in from 2000 ms over 300 ms and then spin at 0.6
            // radians per second.
            if (_score == 3)
            {
                var alpha = _timer.CurrentTime.TotalMilliseconds < 2000
                    ? 0
                    : (_timer.CurrentTime.TotalMilliseconds - 2000) / 300;
                _rays.GetFirstComponent<SpriteComponent>()
                    .Alpha = MathHelper.SmoothStep(0, 1, (float) alpha);
                _rays.GetFirstComponent<SpriteComponent>().Rotation +=
                    0.6f * (float) gameTime.ElapsedGameTime.TotalSeconds;
            }

            // Stores _score for the current level on each Update call.
            _game.UserDataManager.SetLevelScore(_inGameScreen.CurrentLevel.Name, _score);

            _ecs.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            // The scale matrix maps the 1280 by 800 rectangles onto the real viewport.
            _game.MainSpriteBatch.Begin(transformMatrix: _game.CameraComponent.ViewportAdapter.GetScaleMatrix());
            _game.MainSpriteBatch.FillRectangle(_overlay, _overlayColor);
            _game.MainSpriteBatch.FillRectangle(_background, _backgroundColor);
            _game.MainSpriteBatch.End();
            // Entities are drawn after the batch ends, so they appear above the overlay and panel.
            _ecs.Draw(gameTime);
        }

        private int _score;

        /// <summary>
        /// Must follow Init or Reset, which create the timer this starts.
        /// </summary>
        public void Start(int score)
        {
            _score = score;
            _timer.Start();
        }
    }
}
