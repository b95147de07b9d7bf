/*
 * Opacity contract; SpriteComponent multiplies its Color by Alpha when drawn.
 */
namespace Froggy.Android.Entities.Components
{
    public interface IHasAlpha
    {
        float Alpha { get; set; }
    }
}
