/*
 * Stand-in for the maker's shared and international string resources
 * (QuareFen.Localization.Resources): strings read from the embedded SharedStrings.resx, the
 * resource managers the apps register for them, and the application name the strings use.
 */
using System.Globalization;
using System.Resources;
using QuareFen.Core;

namespace QuareFen.Localization.Resources
{
    public static class SharedStrings
    {
        public static ResourceManager ResourceManager { get; } = new("QuareFen.Localization.Resources.SharedStrings", typeof(SharedStrings).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string OpenFileDialogFilterPDF => Get();
        public static string Validation_ValidatedNumericEntryNotInRange => Get();

        internal static string Get([System.Runtime.CompilerServices.CallerMemberName] string name = null) => ResourceManager.GetString(name, Culture);
    }

    public static class InternationalStrings
    {
        public static string PdfApplicationName => SharedStrings.Get();
        public static string PdfReaderApplicationName => SharedStrings.Get();
    }

    public static class PdfEditorStrings
    {
        /// <summary>
        /// The name the editor goes by in this run (the reader mode has its own).
        /// </summary>
        public static string ApplicationName { get; private set; } = InternationalStrings.PdfApplicationName;

        public static void UpdateApplicationName(string applicationName) => ApplicationName = applicationName;
    }

    public class SharedResourceManager : ResourceManagerBase
    {
        public override CultureInfo CultureInfo
        {
            get => SharedStrings.Culture;
            set => SharedStrings.Culture = value;
        }

        protected override ResourceManager ResourceManager => SharedStrings.ResourceManager;
    }

    public class InternationalResourceManager : SharedResourceManager
    {
    }
}
