/*
 * Alignment choices stored in TextStringComponent.Alignment: Center or Left.
 */
namespace Froggy.Android.Entities.Components
{
    public enum TextAlignment
    {
        Center,
        Left
    }
}
