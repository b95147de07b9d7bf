/*
 * Hint allowance options, ordered from NoHelp through Single and Three to Unlimited.
 */
namespace Froggy.Android.Managers
{
    public enum Hints
    {
        NoHelp,
        Single,
        Three,
        Unlimited
    }
}
