/*
 * Easing signature: maps elapsed time, start value, total change and duration to the current
 * value.
 */
namespace Froggy.Android.MathHelp
{
    public delegate float TweeningFunction(float timeElapsed, float start, float change, float duration);
}
