/*
 * Contract for reading and setting the UI culture and for hearing when it changes.
 */
using System;
using System.Globalization;

namespace Froggy.Common.Localization
{
    public interface ILocalize
    {
        event EventHandler LanguageChanged;

        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo culture);
    }
}
