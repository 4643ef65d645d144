/*
 * Stand-in for the maker's WPF localization and paths that the notifications library uses:
 * the culture selector that applies the user's UI language, and the folder promotion toast images
 * are downloaded to.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using MSAppNS.Localization;
using QuareFen.Localization;

namespace OfficeSuite.Localization
{
    /// <summary>
    /// Picks the UI language from the store and makes it the thread's UI culture; the application's
    /// own merged dictionaries hold the strings, so none is added.
    /// </summary>
    public class CultureSelector(UILanguageStore uiLanguageStore, UILanguageDefinitions definitions)
    {
        public string Select(Collection<ResourceDictionary> mergedDictionaries)
        {
            var culture = uiLanguageStore.GetLanguage().LangCode;
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            return culture;
        }
    }
}

namespace MSAppNS
{
    public static partial class PathConstants
    {
        public static string ToastImageLocalDirectory => System.IO.Path.Combine(ApplicationDataDirectory, "ToastImages");
    }
}
