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

        public CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.CurrentUICulture;
        }

        public void SetLocale(CultureInfo culture)
        {
            CultureInfo.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            LanguageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
