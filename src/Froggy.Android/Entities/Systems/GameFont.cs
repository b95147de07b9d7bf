/*
 * Font choice stored in TextStringComponent.Font: Main or BigNumbers.
 */
namespace Froggy.Android.Entities.Systems
{
    public enum GameFont
    {
        Main,
        BigNumbers
    }
}
