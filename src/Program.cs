namespace Froggy.Android
{
    /// <summary>
    /// Desktop start: plays the part Android's host plays for FroggyGameActivity, which creates FroggyGame and runs it.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            using (var game = new FroggyGame())
            {
                game.Run();
            }
        }
    }
}
