/*
 * ILocalize as registered with the dependency service. It reports the UI culture narrowed to one
 * that has game resources. It sets a new culture for the current thread and as the default for new
 * threads, then notifies subscribers.
 */
using System;
using System.Globalization;
using Froggy.Common.Localization;
using Xamarin.Forms;

[assembly: Dependency(typeof(Froggy.Android.Localization.Localize))]

namespace Froggy.Android.Localization
{
    public class Localize : ILocalize
    {
        public event EventHandler LanguageChanged;

        /// <summary>
        ///     The current culture, or the nearest parent of it that has the game's texts (zh-CN: zh)
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            var culture = CultureInfo.CurrentUICulture;
            // Walks up the parent chain, for example fr-CA, then fr, then invariant. The loop ends
            // at the invariant culture, whose Parent is itself.
            while (!culture.Equals(CultureInfo.InvariantCulture) &&
                   ResourceHelper.ResourceManager.GetResourceSet(culture, true, false) == null)
            {
                culture = culture.Parent;
            }

            return culture;
        }

        public void SetLocale(CultureInfo culture)
        {
            CultureInfo.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            LanguageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
