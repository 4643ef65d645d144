/*
 * The rate-us prompt's own settings (the application repository): the documents opened, saved
 * and converted since the prompt was last put off, until when it is put off, and the version the
 * user asked not to be prompted in again.
 */
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.LocalStorage;

namespace PDFCommon.Settings
{
    /// <summary>
    /// An interface that declares five settings the rate-us prompt reads and writes: the opened,
    /// saved and converted document counts, the date before which it is not shown, and the version
    /// it should not be shown in.
    /// </summary>
    public interface IPdfExtraRateUsSettings
    {
        int OpenedDocuments { get; set; }

        int SavedDocuments { get; set; }

        int ConvertedDocuments { get; set; }

        DateTime DoNotShowBeforeDate { get; set; }

        string DoNotShowVersion { get; set; }
    }

    /// <summary>
    /// Reads and writes of the prompt's settings all go through the one static factory, which hands
    /// out a fresh Impl each time.
    /// </summary>
    public static class IPdfExtraRateUsSettingsExtensions
    {
        private static readonly ISettingsFactory<IPdfExtraRateUsSettings> settingsFactory = new Factory();

        private sealed class Factory : ISettingsFactory<IPdfExtraRateUsSettings>
        {
            public IPdfExtraRateUsSettings CreateSettings() => new Impl();
        }

        private sealed class Impl : QuareFen.Configuration.LocalStorageSettings.Settings, IPdfExtraRateUsSettings
        {
            /// <summary>
            /// The category is the interface's name through nameof, so renaming the interface moves
            /// the settings to a new category, and values stored under the old name are no longer
            /// read.
            /// </summary>
            private const string CategoryName = nameof(IPdfExtraRateUsSettings);

            /// <summary>
            /// GetDefaultValue returns default(T), so each counter reads 0 until it is first
            /// written.
            /// </summary>
            public int OpenedDocuments { get => GetProperty<int>(nameof(OpenedDocuments)); set => SetProperty(value, nameof(OpenedDocuments)); }

            public int SavedDocuments { get => GetProperty<int>(nameof(SavedDocuments)); set => SetProperty(value, nameof(SavedDocuments)); }

            public int ConvertedDocuments { get => GetProperty<int>(nameof(ConvertedDocuments)); set => SetProperty(value, nameof(ConvertedDocuments)); }

            /// <summary>
            /// Reads DateTime.MinValue until set, which is earlier than any real date.
            /// </summary>
            public DateTime DoNotShowBeforeDate { get => GetProperty<DateTime>(nameof(DoNotShowBeforeDate)); set => SetProperty(value, nameof(DoNotShowBeforeDate)); }

            /// <summary>
            /// Reads null until set.
            /// </summary>
            public string DoNotShowVersion { get => GetProperty<string>(nameof(DoNotShowVersion)); set => SetProperty(value, nameof(DoNotShowVersion)); }

            protected override T GetDefaultValue<T>(string propertyName) => default;

            /// <summary>
            /// Builds a new list on each call from the five property names, turning each into a key
            /// through GetKey.
            /// </summary>
            protected override IReadOnlyCollection<Key> GetKeys() =>
                new[] { nameof(OpenedDocuments), nameof(SavedDocuments), nameof(ConvertedDocuments), nameof(DoNotShowBeforeDate), nameof(DoNotShowVersion) }
                    .Select(GetKey).ToList();

            /// <summary>
            /// Makes a key for any name without a lookup, so an unknown property name does not
            /// throw here.
            /// </summary>
            protected override Key GetKey(string propertyName) => new(propertyName, CategoryName);
        }

        /// <summary>
        /// The as cast gives null unless the loaded object is a T; asking for
        /// IPdfExtraRateUsSettings itself passes the cast.
        /// </summary>
        public static T Read<T>(this ISettingsRepository repository) where T : class, IPdfExtraRateUsSettings => repository.Load(settingsFactory) as T;

        public static void Write(this ISettingsRepository repository, Action<IPdfExtraRateUsSettings> action) => repository.LoadAndStore(action, settingsFactory);

        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<IPdfExtraRateUsSettings> action) => repository.LoadAndStoreAtomic(action, settingsFactory);
    }
}
