/*
 * Stand-ins for the maker's static log (QuareFen.Logging.Log, written as trace lines) and the
 * four-letter UI language code (OfficeSuite.Localization), taken from the current UI culture.
 */
using System.Diagnostics;
using System.Globalization;

namespace QuareFen.Logging
{
    public static class Log
    {
        public static void WriteDebug(string tag, string message) => Trace.WriteLine($"[Debug] [{tag}] {message}");

        public static void WriteRelease(string tag, string message) => Trace.WriteLine($"[Release] [{tag}] {message}");

        public static void WriteError(string tag, string message) => Trace.WriteLine($"[Error] [{tag}] {message}");
    }
}

namespace OfficeSuite.Localization
{
    public class FourLetterLanguageProvider : QuareFen.Platform.IFourLetterLanguageProvider
    {
        public static FourLetterLanguageProvider Instance { get; } = new();

        /// <summary>
        /// Language and region, e.g. "en-US"; the invariant culture counts as "en-US".
        /// </summary>
        public string Code => string.IsNullOrEmpty(CultureInfo.CurrentUICulture.Name) ? "en-US" : CultureInfo.CurrentUICulture.Name;
    }
}
