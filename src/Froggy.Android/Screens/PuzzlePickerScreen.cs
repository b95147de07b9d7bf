/*
 * Menu screen with a back button, a difficulty picker and a grid of six puzzle images. LoadContent
 * builds all of these, and Difficult keeps the last size chosen in the picker. Choosing a level
 * turns off input on this screen, shows and resets PuzzleGame, then passes it the image, the
 * difficulty and the tile's grid position and rotation. Finally it makes the tile's sprite fully
 * transparent.
 */
namespace Froggy.Android.Screens
{
    using System.Linq;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    using MonoGame.Extended.Screens;

    public class PuzzlePickerScreen : MenuScreen
    {
        private readonly FroggyGame _game;

        public Screens.GUI.MenuButton BackButton { get; set; }

        public Screens.GUI.DifficultyPicker DifficultyPicker { get; set; }

        public Screens.GUI.PuzzleLevelGrid PuzzleLevelGrid { get; set; }

        public Point Difficult { get; private set; }

        public PuzzlePickerScreen(FroggyGame game)
            : base(game)
        {
            _game = game;
            // (4, 3) matches the picker's first entry, which is the one highlighted at start.
            Difficult = new Point(4, 3);
        }

        public override void Reset()
        {
            base.Reset();
            // The back button's bubble animation replays each time the screen is reset, so
            // LoadContent must have created it first.
            BackButton.Entity.GetFirstComponent<Entities.Components.BubbleAnimatorComponent>().Play();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            BackgroundImage = _game.Content.Load<Texture2D>("Menu/bg1");

            BackButton = Screens.GUI.MenuButton.Create(
           this,
           EntityComponentSystem.CreateEntity("BackButton"),
           () =>
           {
               ButtonSound.Play(FroggyGame.UserData.GetSoundLevel() * 0.8f, 0.6f, 0);
               BackButton.Entity.GetFirstComponent<Entities.Components.BubbleAnimatorComponent>().Play();

               // This screen fades out to the main menu, resetting the menu.
               ScreenManager.FindScreen<PuzzlePickerScreen>()
                   .ShowWithTransition<MainMenuScreen>();
           },
           _game.Content.Load<Texture2D>("Menu/back"),
           new Vector2(
               70,
               730),
               _game.UserInputComponent,
               new Entities.Components.BubbleAnimatorComponent(
                   1f,
                   3.6f,
                   null,
                   0.6f,
                   0.1f));

            DifficultyPicker = Screens.GUI.DifficultyPicker.Create(
                this,
                diff =>
                    {
                        Difficult = diff;
                    });

            PuzzleLevelGrid = Screens.GUI.PuzzleLevelGrid.Create(
                this);

            PuzzleLevelGrid.Position = new Vector2(280, 70);

            // Loads the textures "Puzzles/1" through "Puzzles/6", in that order.
            var levels = Enumerable.Range(1, 6)
                .Select(x => _game.Content.Load<Texture2D>("Puzzles/" + x))
                .ToArray();

            for (int i = 0; i < levels.Length; i++)
            {
                var levelTxt = levels[i];
                // The index is copied so that each level's handler reads the position and rotation
                // of its own tile.
                var index = i;
                PuzzleLevelGrid
                    .AddLevel(
                        btn =>
                            {
                                // Input on this screen is turned off before PuzzleGame is shown.
                                ScreenManager.FindScreen<PuzzlePickerScreen>()
                                    .EnableUserInput = false;
                                ScreenManager.FindScreen<PuzzlePickerScreen>()
                                    .Show<PuzzleGame>(false);

                                ScreenManager.FindScreen<PuzzleGame>()
                                    .Reset();
                                // Difficult is read when the tile is clicked, so the latest picker
                                // choice applies. The card receives the tile's position and
                                // rotation from the grid.
                                ScreenManager.FindScreen<PuzzleGame>()
                                    .InitPuzzleCard(
                                        levelTxt,
                                        Difficult,
                                        PuzzleLevelGrid.GetItemPosition(index),
                                        PuzzleLevelGrid.GetItemRotation(index));

                                // Setting the tile's alpha to 0 hides it while the card takes its
                                // place.
                                btn.Entity.GetFirstComponent<Entities.Components.SpriteComponent>().Alpha = 0f;
                            },
                        i,
                        txt: levelTxt);
            }
        }
    }
}
