/*
 * Runs one level of the jumping game: LoadLevel builds numbered platforms, flies and the goal
 * picture from a LevelInfo, and each platform's tap action lets the frog jump only to the platform
 * numbered one above its current one. When the frog lands on the platform whose caption equals
 * LastPlatformCaption, LevelPassed starts a ten-second countdown that drives the ending: rotating
 * rays, particles, a music dip and, past five seconds, a popup scored by how many flies are no
 * longer visible. CatchFly handles fly taps, and ShowHelpTip highlights the next platform, with
 * help use tracked in _usedHints and capped by the user's hint setting. LoadContent must run
 * before LoadLevel, since LoadLevel places the Froggy entity that LoadContent creates, and Reset
 * restores state between plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens.GUI;
using Froggy.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended;
using MonoGame.Extended.Shapes;
using MonoGame.Extended.Timers;
using SpriterDotNet.MonoGame;

namespace Froggy.Android.Screens
{
    public class InGameScreen : ExtendedScreen
    {
        /// <summary>
        /// Captions of the platforms a hint has been shown for in the current play; each caption is
        /// stored once however often its hint repeats, and Reset empties the list.
        /// </summary>
        private readonly List<string> _usedHints;

        public InGameScreen(FroggyGame game) : base(game)
        {
            // The timer starts stopped, so Update's stopped-or-completed branch sees a CurrentTime
            // of zero, which only turns the rays, until LevelPassed calls Start.
            LevelEndTimer = new CountdownTimer(10);
            LevelEndTimer.Stop();
            GuiLayer = new InGameGuiLayer(game, this);
            LevelEndPopupScreen = new LevelEndPopupScreen(game, this);
            _usedHints = new List<string>();
        }

        public override void Reset()
        {
            // A new timer replaces the old one, putting CurrentTime back to zero so the music dip,
            // particles and popup start over.
            LevelEndTimer = new CountdownTimer(10);
            LevelEndTimer.Stop();
            // Froggy stays null until LoadContent has run, and LevelPassed hides its sprite.
            if (Froggy != null)
                Froggy.GetFirstComponent<SpriterComponent>().IsVisible = true;

            // Trace points mark the platforms already jumped to; PlatformAction shows them.
            foreach (var e in Platforms)
                e.GetFirstComponent<TracePointComponent>().IsVisible = false;

            GuiLayer.Reset();
            LevelEndPopupScreen.Reset();
            _usedHints.Clear();
            base.Reset();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Entities.Factories.PlatformFactory.Initialize(Game.Content);
            FlyCatchComponent.Initialize(Game.Content.Load<SoundEffect>("Sound/eat"),
                Game.Content.Load<SoundEffect>("Sound/tongue"));
            Froggy = Entities.Factories.PlayerFactory.CreatePlayer(EntityComponentSystem, Game.Content.Load<SoundEffect>("Sound/jump"));
            // Level completion is detected here: each landing compares the platform's caption with
            // the highest caption assigned by LoadLevel.
            Froggy.GetFirstComponent<PlayerComponent>().Landed += (sender, args) =>
            {
                if ((sender as PlayerComponent).CurrentPlatform.GetFirstComponent<TextStringComponent>().Text == LastPlatformCaption)
                {
                    LevelPassed();
                }
            };
            Entities.Factories.FxFactory.CreateLandingDust(EntityComponentSystem, Game.Content.Load<SoundEffect>("Sound/landing1"));
            HelpSound = Game.Content.Load<SoundEffect>("Sound/help");
        }

        public override void Initialize()
        {
            base.Initialize();
            GuiLayer.Init();
            LevelEndPopupScreen.Init();
        }

        public override void Update(GameTime gameTime)
        {
            LevelEndTimer.Update(gameTime);
            // The ending effects run only while the timer is not running, that is before
            // LevelPassed starts it or once its ten seconds complete; a paused timer skips them.
            if (LevelEndTimer.State == TimerState.Stopped || LevelEndTimer.State == TimerState.Completed)
            {
                // Particles are triggered at the rays offset from the goal picture only while
                // CurrentTime lies strictly between one and two seconds.
                if (LevelEndTimer.CurrentTime.TotalSeconds < 2)
                {
                    if (LevelEndTimer.CurrentTime.TotalSeconds > 1)
                    {
                        foreach (var part in Solution.Components.OfType<ParticleComponent>())
                        {
                            part.ParticleEffect.Trigger(Solution.Position + CurrentLevel.Result.RaysOffset);
                        }
                    }
                    
                }
                // The two ray sprites turn in opposite directions at rates of 0.6 and 0.22 per
                // second, scaled by frame time so the speed does not depend on frame rate.
                Solution.Components.OfType<SpriteComponent>().FirstOrDefault(x => x.Tag == "Rays").Rotation +=
                    0.6f*(float) gameTime.ElapsedGameTime.TotalSeconds;
                Solution.Components.OfType<SpriteComponent>().FirstOrDefault(x => x.Tag == "Rays2").Rotation -=
                    0.22f* (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (LevelEndTimer.CurrentTime.TotalSeconds > 5)
                {
                    // The popup is started once, on the first frame past five seconds, and later
                    // frames only update it.
                    if (LevelEndPopupScreen.IsVisible == false)
                    {
                        LevelEndPopupScreen.IsVisible = true;
                        // Stars fall linearly from three to none as the share of flies still
                        // visible rises: with four flies and one still visible the share is 0.25,
                        // Lerp gives 2.25 and rounding gives 2 stars.
                        var starsCount = (int)Math.Round(MathHelper.Lerp(3, 0, Flies.Count(x => x.GetFirstComponent<SpriterComponent>().IsVisible) / (float)Flies.Count()));
                        LevelEndPopupScreen.Start(starsCount);
                    }
                    else LevelEndPopupScreen.Update(gameTime);
                }
            }
            
            // The music dips during the first six seconds of the countdown, with startTime at 0.6
            // s and restoreTime at 4.8 s. Before 4.8 s the SmoothStep amount is CurrentTime/0.6,
            // after it (6 - CurrentTime)/0.6; SmoothStep clamps that to 0..1, so k rises from 0 to
            // 0.7 over the first 0.6 s, holds, and falls back to 0 between 5.4 s and 6 s. At 0.3 s
            // the amount is 0.5 and k is 0.35.
            var musicEffectTotalTime = TimeSpan.FromSeconds(6);
            var startTime = TimeSpan.FromMilliseconds(musicEffectTotalTime.TotalMilliseconds * 0.1f);
            var restoreTime = TimeSpan.FromMilliseconds(musicEffectTotalTime.TotalMilliseconds * 0.8f);
            var k = MathHelper.SmoothStep(0, 0.7f,
                (float)(LevelEndTimer.CurrentTime < restoreTime
                    ? LevelEndTimer.CurrentTime.TotalMilliseconds/startTime.TotalMilliseconds
                    : (musicEffectTotalTime.TotalMilliseconds - LevelEndTimer.CurrentTime.TotalMilliseconds)/
                      startTime.TotalMilliseconds)
                );
            // Set every frame as the user's music level times (1 - k), so it bottoms out at 30% of
            // that level; with the timer at zero, k is 0 and the full level applies.
            MediaPlayer.Volume = FroggyGame.UserData.GetMusicLevel() - k * FroggyGame.UserData.GetMusicLevel();

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // FlashLevel is read as an alpha from 0 to 255 for a white overlay over the camera's
            // bounding rectangle, drawn with the viewport adapter's scale matrix; at zero nothing
            // is drawn.
            if (FlashLevel != 0f)
            {
                Game.MainSpriteBatch.Begin(
                    transformMatrix: Game.CameraComponent.ViewportAdapter.GetScaleMatrix());
                Game.MainSpriteBatch.FillRectangle(Game.CameraComponent.Camera.BoundingRectangle,
                    Color.FromNonPremultiplied(255, 255, 255, (int)Math.Round(FlashLevel)));
                Game.MainSpriteBatch.End();
            }
            // The popup is drawn under the same not-running condition that Update uses to open it.
            if (LevelEndTimer.State == TimerState.Stopped || LevelEndTimer.State == TimerState.Completed)
            {
                if (LevelEndPopupScreen.IsVisible)
                    LevelEndPopupScreen.Draw(gameTime);
            }
        }

        /// <summary>
        /// Starts the level ending: the countdown that Update reads, the goal's bubble, flash and
        /// particle effects, the disappearing of platforms, and the flies' escape toward the goal.
        /// </summary>
        private void LevelPassed()
        {
            GuiLayer.Visible = false;
            LevelEndTimer.Start();
            Solution.GetFirstComponent<BubbleAnimatorComponent>().Play();
            Solution.GetFirstComponent<FlashAnimatorComponent>().Play();
            Solution.GetFirstComponent<ParticleComponent>().IsVisible = true;
            foreach (var platform in Platforms)
            {
                var disappearComp = platform.GetFirstComponent<DisappearAnimatorComponent>();
                // A platform whose disappear animation has already completed is skipped;
                // PlatformAction plays that animation on the start platform when the frog leaves
                // it.
                if (disappearComp.Timer.State != TimerState.Completed)
                    disappearComp.Play();
            }
            foreach (var fly in Flies)
            {
                // Flying away replaces wandering; its direction was computed toward the goal in
                // LoadLevel.
                fly.GetFirstComponent<FlyAwayComponent>().IsEnabled = true;
                fly.GetFirstComponent<FlyMovingBehaviorComponent>().IsEnabled = false;
            }
            Froggy.GetFirstComponent<SpriterComponent>().IsVisible = false;

        }

        public SoundEffect LandingSound { get; set; }

        /// <summary>
        /// The first jump point stays the start platform, and the rest are rotated by a random
        /// offset and numbered 1..n in their new order, so the route is a random cyclic shift. Old
        /// platforms and flies are removed first, and afterLoad is called last, once everything is
        /// placed.
        /// </summary>
        public void LoadLevel(LevelInfo level, Action afterLoad)
        {
            CurrentLevel = level;
            BackgroundImage = Game.Content.Load<Texture2D>(level.Background);
            var firstJp = level.JumpPoints.First();
            Entities.Factories.PlatformFactory.ReinitIds();
            var nodesArray = CurrentLevel.JumpPoints.Skip(1).ToArray();
            var rnd = new Random();
            var rndIndex = rnd.Next(0, nodesArray.Count());
            // Skip then Take rotates the array: with nodes A, B, C, D and rndIndex 2 the order
            // becomes C, D, A, B. The upper bound of rnd.Next is exclusive, and rndIndex 0 leaves
            // the order unchanged.
            var shiftedNodes = nodesArray.Skip(rndIndex).Union(nodesArray.Take(rndIndex));
            var jpNodes = shiftedNodes as JumpPoint[] ?? shiftedNodes.ToArray();
            for (int i = 0; i < jpNodes.Length; i++)
            {
                var jpNode = jpNodes[i];
                // Captions are written onto the level's own JumpPoint objects; PlatformAction and
                // ShowHelpTip parse them back as integers.
                jpNode.Caption = (i + 1).ToString();
            }
            // The last caption equals the number of rotated nodes and is what the Landed handler
            // compares against.
            LastPlatformCaption = jpNodes.Last().Caption;
            if (Platforms != null)
            {
                foreach (var entity in Platforms)
                {
                    EntityComponentSystem.Entities.Remove(entity);
                }
            }
            // Union keeps firstJp first. It gets no caption here; where it is blank,
            // PlatformAction reads it as 0, making platform 1 the first valid jump.
            Platforms =
                new[] { firstJp }.Union(jpNodes)
                    .Select(
                        x =>
                            Entities.Factories.PlatformFactory.Place(x, EntityComponentSystem,
                                PlatformAction)
                    )
                    .ToList();
            // The start platform does not float, and the frog is put on it.
            Platforms.First().GetFirstComponent<FloatingAnimatorComponent>().Enabled = false;
            Froggy.GetFirstComponent<PlayerComponent>().CurrentPlatform = Platforms.First();
            Froggy.GetFirstComponent<SpriterComponent>().Position = firstJp.Position;

            Solution =
                Entities.Factories.SolutionFactory.Create(EntityComponentSystem,
                    Game.Content.Load<Texture2D>(level.Result.Image),
                    Game.Content.Load<Texture2D>(level.Result.Image + "_flash"),
                    new[] { Game.Content.Load<Texture2D>("Sprites/star"), Game.Content.Load<Texture2D>("Sprites/star2"), Game.Content.Load<Texture2D>("Sprites/star3") },
                    Game.Content.Load<Texture2D>("Sprites/rays"),
                    Game.Content.Load<SoundEffect>("Sound/LevelPassed"),
                    level.Result.Position,
                    CurrentLevel.Result.RaysOffset);
            // create flies
            if (Flies != null && Flies.Any())
            {
                foreach (var entity in Flies)
                    EntityComponentSystem.DestroyEntity(entity);
            }
            // One fly per 2.5 rotated nodes, at least three: 10 nodes give 4 flies, while 5 nodes
            // give 2, raised to the minimum of 3.
            Flies =
                Enumerable.Range(0, (int)Math.Max(3, Math.Round(jpNodes.Length / 2.5f)))
                    .Select(
                        x =>
                            Entities.Factories.FlyFactory.CreateFly(EntityComponentSystem, x, CatchFly))
                    .ToArray();
            foreach (var entity in Flies)
            {
                // Each fly sits 20 units lower in Y than a randomly chosen platform other than the
                // start and the last; ordering by random keys shuffles the candidates, so flies
                // may share a platform.
                entity.GetFirstComponent<SpriterComponent>().Position = Platforms.Skip(1).Take(Platforms.Count - 2).OrderBy(x => rnd.Next()).First().Position - new Vector2(0, 20);
                // A horizontal scale of -1 mirrors the fly, giving each an even chance of facing
                // either way.
                entity.GetFirstComponent<SpriterComponent>().Animator.Scale = rnd.Next(0, 2) == 1 ? Vector2.One : new Vector2(-1, 1);
                entity.AttachComponent(new FlyMovingBehaviorComponent { IsEnabled = true });
                entity.GetFirstComponent<FlyAwayComponent>().CalcDirection(Solution.Position);
            }
            afterLoad();
        }

        /// <summary>
        /// Handles a tap on a fly: a catch is only set up while the frog plays an idle animation,
        /// and flies failing the angle test blink and play their sound instead.
        /// </summary>
        private void CatchFly(Entity flyEntity)
        {
            var spriter = Froggy.GetFirstComponent<SpriterComponent>();
            var fly = flyEntity.GetFirstComponent<SpriterComponent>();
            string animName = spriter.Animator.CurrentAnimation.Name;
            if (animName != "Idle" && animName != "Idle_Blink")
                return;
            // Both branches pass a horizontal term of zero or less, so the angle is 90 to 180
            // degrees when the fly's Y is smaller than the frog's and -90 to -180 when it is
            // greater; the -25 test therefore rejects flies whose Y exceeds the frog's.
            var angle = (fly.Position.X > spriter.Position.X) ? Math.Atan2(spriter.Position.Y - fly.Position.Y, spriter.Position.X - fly.Position.X) / Math.PI * 180 : Math.Atan2(spriter.Position.Y - fly.Position.Y, fly.Position.X - spriter.Position.X) / Math.PI * 180;
            if (angle < -25)
            {
                fly.Entity.GetFirstComponent<ColorBlinkAnimatorComponent>().Blink();
                fly.Entity.GetFirstComponent<SoundComponent>().Play(0.5f);
                Froggy.GetFirstComponent<FlyCatchComponent>().TargetFly = null; //prevent eating first catched fly after move
                return;
            }
            Froggy.GetFirstComponent<FlyCatchComponent>().TargetFly = flyEntity;
        }

        #region Components

        public Entity Froggy { get; private set; }

        public LevelInfo CurrentLevel { get; private set; }

        public List<Entity> Platforms { get; private set; }

        public Entity Solution { get; private set; }

        /// <summary>
        /// Assigned an array in LoadLevel; Update divides by its length for the star count.
        /// </summary>
        public IEnumerable<Entity> Flies { get; set; }

        public string LastPlatformCaption { get; private set; }

        /// <summary>
        /// Ten-second countdown whose CurrentTime times the particles, the music dip and the popup.
        /// </summary>
        public CountdownTimer LevelEndTimer { get; private set; }

        public float FlashLevel { get; set; }

        public InGameGuiLayer GuiLayer { get; set; }

        public LevelEndPopupScreen LevelEndPopupScreen { get; set; }

        public SoundEffect HelpSound { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the tap action for one platform. A jump happens only when the frog's JumpTime is
        /// exactly 1 and the target's caption is one more than the current platform's, blank
        /// captions counting as 0; from platform 2 only platform 3 is accepted, and any other tap
        /// blinks the target and plays its sound.
        /// </summary>
        private Action PlatformAction(Entity targetPlatform, EntityComponentSystem entityComponentSystem)
        {
            return () =>
            {
                var player = Froggy.GetFirstComponent<PlayerComponent>();
                if (player.JumpTime != 1)
                    return;
                string currCaption = player.CurrentPlatform.GetFirstComponent<TextStringComponent>().Text;
                string targetCaption = targetPlatform.GetFirstComponent<TextStringComponent>().Text;
                if (string.IsNullOrWhiteSpace(currCaption))
                    currCaption = "0";
                if (string.IsNullOrWhiteSpace(targetCaption))
                    targetCaption = "0";
                if ((Convert.ToInt32(targetCaption) == 1 && string.IsNullOrEmpty(currCaption)) ||
                    Convert.ToInt32(currCaption) + 1 == Convert.ToInt32(targetCaption))
                {
                    // Leaving the start platform, whose caption reads as 0, makes it disappear.
                    if (currCaption == "0")
                        player.CurrentPlatform.GetFirstComponent<DisappearAnimatorComponent>().Play();
                    player.JumpTo(targetPlatform);
                    targetPlatform.GetFirstComponent<TracePointComponent>().IsVisible = true;
                    // Once the used hints reach the allowed number, the help button is hidden
                    // after the next valid jump.
                    if (_usedHints.Count() >= Game.UserDataManager.GetHintsSetting().HintsToInt())
                        GuiLayer.SetHelpButtonVisible(false);
                }
                else
                {
                    targetPlatform.GetFirstComponent<ColorBlinkAnimatorComponent>().Blink();
                    targetPlatform.GetFirstComponent<SoundComponent>().Play(0.5f);
                }
            };

        }

        #endregion

        /// <summary>
        /// Highlights the platform numbered one above the frog's current one, if it exists and is
        /// not already bouncing, spending a hint only for a platform not hinted before; it needs
        /// the same JumpTime of 1 as a jump.
        /// </summary>
        public void ShowHelpTip()
        {
            var player = Froggy.GetFirstComponent<PlayerComponent>();
            if (player.JumpTime != 1)
                return;
            string currentPlatformCaption = player.CurrentPlatform.GetFirstComponent<TextStringComponent>().Text;
            if (string.IsNullOrWhiteSpace(currentPlatformCaption))
                currentPlatformCaption = "0";
            var nextPlatform =
                Platforms.FirstOrDefault(
                    x =>
                        x.GetFirstComponent<TextStringComponent>().Text ==
                        (Convert.ToInt32(currentPlatformCaption) + 1).ToString());
            if (nextPlatform == null)
                return;
            if (nextPlatform.GetFirstComponent<BounceAnimatorComponent>().TweenerScaleY.Running)
                return;
            var nextString = (Convert.ToInt32(currentPlatformCaption) + 1).ToString();
            // Only hints spent on other platforms count against the allowance, so repeating the
            // hint for the same platform is free: with an allowance of 2 and hints used on 3 and
            // 5, asking again on 5 leaves 1 and proceeds, while asking on 6 leaves 0 and stops.
            if (Game.UserDataManager.GetHintsSetting().HintsToInt() -
                _usedHints.Count(x => x != nextString) <= 0)
                return;
            if (!_usedHints.Contains(nextString))
                _usedHints.Add(nextString);
            // The last ColorBlinkAnimatorComponent is blinked here, whereas a wrong tap in
            // PlatformAction blinks the first.
            nextPlatform.Components.OfType<ColorBlinkAnimatorComponent>().Last().Blink();
            nextPlatform.GetFirstComponent<BounceAnimatorComponent>().Play();
            // Played at 80% of the user's sound level, with no pitch or pan change.
            HelpSound.Play(FroggyGame.UserData.GetSoundLevel()*0.8f, 0, 0);
        }
    }
}
