/*
 * Defines three named values for screen transitions.
 */
namespace Froggy.Android.Screens.GUI {
    public enum ScreenTransition {
        /// <summary>
        /// Being first, None is the enum's default value, zero.
        /// </summary>
        None,
        In,
        Out
    }
}
