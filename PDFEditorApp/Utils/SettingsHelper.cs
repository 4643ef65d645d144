/*
 * The user's editor choices (preferred edit mode, collapsed panes, onboarding, the font of new
 * text, pinned home-screen tools), kept in a settings file of the app's data folder.
 */
using System.IO;
using MSAppNS;
using PDF.Controls;
using PDFEditorApp.ViewModels;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.LocalStorage;

namespace PDFCommon.Utils
{
    /// <summary>
    /// The user's editor choices, read and written through one settings file.
    /// </summary>
    public static class SettingsHelper
    {
        private static readonly Lazy<ISettingsRepository> Repository = new(() =>
            new SettingsRepository(Path.Combine(PathConstants.ApplicationDataDirectory, "EditorSettings.json")));

        public static DocumentViewInteractionMode PreferredEditMode
        {
            get => Get(nameof(PreferredEditMode), DocumentViewInteractionMode.Edit);
            set => Set(nameof(PreferredEditMode), value);
        }

        public static bool IsLeftPaneCollapsed
        {
            get => Get(nameof(IsLeftPaneCollapsed), false);
            set => Set(nameof(IsLeftPaneCollapsed), value);
        }

        public static bool IsRightPaneCollapsed
        {
            get => Get(nameof(IsRightPaneCollapsed), false);
            set => Set(nameof(IsRightPaneCollapsed), value);
        }

        public static bool OnboardingStarted
        {
            get => Get(nameof(OnboardingStarted), false);
            set => Set(nameof(OnboardingStarted), value);
        }

        /// <summary>
        /// The font new text starts in, as the settings page sets it.
        /// </summary>
        public static string NewTextFontFamily
        {
            get => Get(nameof(NewTextFontFamily), "Arial");
            set => Set(nameof(NewTextFontFamily), value);
        }

        public static double NewTextFontSize
        {
            get => Get(nameof(NewTextFontSize), 12.0);
            set => Set(nameof(NewTextFontSize), value);
        }

        /// <summary>
        /// The pinned home-screen tools, by their action names, in the order shown; names of
        /// tools this version lacks are skipped.
        /// </summary>
        public static IEnumerable<ExtraAction> PinnedHomeScreenFeatures
        {
            get => Get(nameof(PinnedHomeScreenFeatures), Array.Empty<string>())
                .Select(name => Enum.TryParse<ExtraAction>(name, out var id) ? (ExtraAction?)id : null).OfType<ExtraAction>().ToList();
            set => Set(nameof(PinnedHomeScreenFeatures), value.Select(f => f.ToString()).ToArray());
        }

        internal static T Get<T>(string name, T defaultValue) =>
            Repository.Value.Load(new Factory<T>(name, defaultValue)).Value;

        internal static void Set<T>(string name, T value) =>
            Repository.Value.LoadAndStore<Entry<T>>(entry => entry.Value = value, new Factory<T>(name, default));

        private sealed class Factory<T>(string name, T defaultValue) : ISettingsFactory<Entry<T>>
        {
            public Entry<T> CreateSettings() => new(name, defaultValue);
        }

        private sealed class Entry<T>(string name, T defaultValue) : QuareFen.Configuration.LocalStorageSettings.Settings
        {
            private readonly Key key = new(name, "PdfEditorSettings");

            public T Value
            {
                get => GetProperty<T>(name);
                set => SetProperty(value, name);
            }

            protected override TValue GetDefaultValue<TValue>(string propertyName) => (TValue)(object)defaultValue;

            protected override IReadOnlyCollection<Key> GetKeys() => new[] { key };

            protected override Key GetKey(string propertyName) => key;
        }
    }
}
