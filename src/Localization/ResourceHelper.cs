/*
 * Looks up localized strings by key in the embedded AppResources, in the culture that the
 * registered ILocalize reports, so lookups follow SetLocale; English is the neutral language.
 */
using System.Resources;
using Froggy.Common.Localization;
using Xamarin.Forms;

[assembly: NeutralResourcesLanguage("en")]

namespace Froggy.Android.Localization
{
    public static class ResourceHelper
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Froggy.Android.Localization.AppResources", typeof(ResourceHelper).Assembly);

        public static string Localize(string key)
        {
            return ResourceManager.GetString(key, DependencyService.Get<ILocalize>().GetCurrentCultureInfo());
        }
    }
}
