/*
 * Stand-in for the maker's generated typed settings that the notifications library reads and
 * writes (MSAppNS.Settings, OfficeSuite.Settings): each interface maps onto one local-storage
 * category of the settings repository, with the Read/Write/ReadWriteAtomic/SubscribeForNotifications
 * members the callers use, and the trial-expired dialog's per-user status over one of them.
 */
using System.Text.Json;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.LocalStorage;

namespace QuareFen.Configuration.LocalStorageSettings
{
    /// <summary>
    /// A settings object whose keys are its property names in one category; unset values read as
    /// default(T).
    /// </summary>
    internal abstract class CategorySettings(string category, params string[] propertyNames) : Settings
    {
        public static IDisposable Subscribe(ISettingsRepository repository, string category, Action<IEnumerable<string>> action, SynchronizationContext context)
        {
            return repository.SubscribeForValueChanges(category, action, context);
        }

        protected override T GetDefaultValue<T>(string propertyName) => default;

        protected override IReadOnlyCollection<Key> GetKeys() => propertyNames.Select(GetKey).ToList();

        protected override Key GetKey(string propertyName) => new(propertyName, category);
    }

    internal sealed class SettingsFactory<T>(Func<T> create) : ISettingsFactory<T>
    {
        public T CreateSettings() => create();
    }
}

namespace MSAppNS.Settings
{
    public enum ActivationProcessType
    {
        None,
        ExpiredTrialWithoutCreditCard,
        PostExpiredTrialWithoutCreditCard,
        TrialReminder,
        FreeLowOffer,
        FreeHighOffer,
    }

    public interface IApplicationUsageSettings
    {
        string LastUsedModule { get; set; }
    }

    public interface IActivationProcessSettings
    {
        ActivationProcessType ActivationType { get; set; }
        int ActivatedProcessId { get; set; }
    }

    public interface ITrialExpiredNotificationSettings
    {
        string NotificationData { get; set; }
    }

    public interface ITrialExpiredDialogSettings
    {
        string DialogData { get; set; }
    }

    public interface IGeneralOfficeSettings
    {
        bool ReceiveNotificationForDownloadedFiles { get; set; }
    }

    /// <summary>
    /// When the user last left a cart unpaid, and when the notifier last reminded them of it.
    /// </summary>
    public interface IAbandonedPurchaseSettings
    {
        DateTime CartAbandonedUtc { get; set; }
        DateTime NotificationShownUtc { get; set; }
    }

    /// <summary>
    /// The ids of the promotions already shown as toasts, one per line.
    /// </summary>
    public interface IPromotionToastSettings
    {
        string ShownPromotionIds { get; set; }
    }

    public static class IApplicationUsageSettingsExtensions
    {
        private sealed class Impl() : CategorySettings(nameof(IApplicationUsageSettings), nameof(LastUsedModule)), IApplicationUsageSettings
        {
            public string LastUsedModule { get => GetProperty<string>(nameof(LastUsedModule)); set => SetProperty(value, nameof(LastUsedModule)); }
        }

        private static readonly ISettingsFactory<IApplicationUsageSettings> Factory = new SettingsFactory<IApplicationUsageSettings>(() => new Impl());

        public static T Read<T>(this ISettingsRepository repository) where T : class, IApplicationUsageSettings => repository.Load(Factory) as T;

        public static void Write(this ISettingsRepository repository, Action<IApplicationUsageSettings> action) => repository.LoadAndStore(action, Factory);
    }

    public static class IActivationProcessSettingsExtensions
    {
        private sealed class Impl() : CategorySettings(nameof(IActivationProcessSettings), nameof(ActivationType), nameof(ActivatedProcessId)), IActivationProcessSettings
        {
            public ActivationProcessType ActivationType { get => GetProperty<ActivationProcessType>(nameof(ActivationType)); set => SetProperty(value, nameof(ActivationType)); }
            public int ActivatedProcessId { get => GetProperty<int>(nameof(ActivatedProcessId)); set => SetProperty(value, nameof(ActivatedProcessId)); }
        }

        private static readonly ISettingsFactory<IActivationProcessSettings> Factory = new SettingsFactory<IActivationProcessSettings>(() => new Impl());

        public static T Read<T>(this ISettingsRepository repository) where T : class, IActivationProcessSettings => repository.Load(Factory) as T;

        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<IActivationProcessSettings> action) => repository.LoadAndStoreAtomic(action, Factory);
    }

    public static class ITrialExpiredNotificationSettingsExtensions
    {
        private sealed class Impl() : CategorySettings(nameof(ITrialExpiredNotificationSettings), nameof(NotificationData)), ITrialExpiredNotificationSettings
        {
            public string NotificationData { get => GetProperty<string>(nameof(NotificationData)); set => SetProperty(value, nameof(NotificationData)); }
        }

        private static readonly ISettingsFactory<ITrialExpiredNotificationSettings> Factory = new SettingsFactory<ITrialExpiredNotificationSettings>(() => new Impl());

        public static T Read<T>(this ISettingsRepository repository) where T : class, ITrialExpiredNotificationSettings => repository.Load(Factory) as T;

        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<ITrialExpiredNotificationSettings> action) => repository.LoadAndStoreAtomic(action, Factory);
    }

    public static class ITrialExpiredDialogSettingsExtensions
    {
        private sealed class Impl() : CategorySettings(nameof(ITrialExpiredDialogSettings), nameof(DialogData)), ITrialExpiredDialogSettings
        {
            public string DialogData { get => GetProperty<string>(nameof(DialogData)); set => SetProperty(value, nameof(DialogData)); }
        }

        private static readonly ISettingsFactory<ITrialExpiredDialogSettings> Factory = new SettingsFactory<ITrialExpiredDialogSettings>(() => new Impl());

        public static T Read<T>(this ISettingsRepository repository) where T : class, ITrialExpiredDialogSettings => repository.Load(Factory) as T;
    }

    public static class IGeneralOfficeSettingsExtensions
    {
        private sealed class Impl() : CategorySettings(nameof(IGeneralOfficeSettings), nameof(ReceiveNotificationForDownloadedFiles)), IGeneralOfficeSettings
        {
            public bool ReceiveNotificationForDownloadedFiles { get => GetProperty<bool>(nameof(ReceiveNotificationForDownloadedFiles)); set => SetProperty(value, nameof(ReceiveNotificationForDownloadedFiles)); }
        }

        private static readonly ISettingsFactory<IGeneralOfficeSettings> Factory = new SettingsFactory<IGeneralOfficeSettings>(() => new Impl());

        public static T Read<T>(this ISettingsRepository repository) where T : class, IGeneralOfficeSettings => repository.Load(Factory) as T;

        public static void Write(this ISettingsRepository repository, Action<IGeneralOfficeSettings> action) => repository.LoadAndStore(action, Factory);

        public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null)
            where T : class, IGeneralOfficeSettings
        {
            return CategorySettings.Subscribe(repository, nameof(IGeneralOfficeSettings), action, observeOnSynchronizationContext);
        }
    }

    public static class IAbandonedPurchaseSettingsExtensions
    {
        private sealed class Impl() : CategorySettings(nameof(IAbandonedPurchaseSettings), nameof(CartAbandonedUtc), nameof(NotificationShownUtc)), IAbandonedPurchaseSettings
        {
            public DateTime CartAbandonedUtc { get => GetProperty<DateTime>(nameof(CartAbandonedUtc)); set => SetProperty(value, nameof(CartAbandonedUtc)); }
            public DateTime NotificationShownUtc { get => GetProperty<DateTime>(nameof(NotificationShownUtc)); set => SetProperty(value, nameof(NotificationShownUtc)); }
        }

        private static readonly ISettingsFactory<IAbandonedPurchaseSettings> Factory = new SettingsFactory<IAbandonedPurchaseSettings>(() => new Impl());

        public static T Read<T>(this ISettingsRepository repository) where T : class, IAbandonedPurchaseSettings => repository.Load(Factory) as T;

        public static void Write(this ISettingsRepository repository, Action<IAbandonedPurchaseSettings> action) => repository.LoadAndStore(action, Factory);

        public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null)
            where T : class, IAbandonedPurchaseSettings
        {
            return CategorySettings.Subscribe(repository, nameof(IAbandonedPurchaseSettings), action, observeOnSynchronizationContext);
        }
    }

    public static class IPromotionToastSettingsExtensions
    {
        private sealed class Impl() : CategorySettings(nameof(IPromotionToastSettings), nameof(ShownPromotionIds)), IPromotionToastSettings
        {
            public string ShownPromotionIds { get => GetProperty<string>(nameof(ShownPromotionIds)); set => SetProperty(value, nameof(ShownPromotionIds)); }
        }

        private static readonly ISettingsFactory<IPromotionToastSettings> Factory = new SettingsFactory<IPromotionToastSettings>(() => new Impl());

        public static T Read<T>(this ISettingsRepository repository) where T : class, IPromotionToastSettings => repository.Load(Factory) as T;

        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<IPromotionToastSettings> action) => repository.LoadAndStoreAtomic(action, Factory);
    }

    public sealed class TrialExpiredDialogData
    {
        public int DisplayCount { get; set; }

        public bool IsDialogDisplayed() => DisplayCount > 0;
    }

    /// <summary>
    /// The editor's trial-expired dialog status per user, kept as one JSON dictionary by user id;
    /// an unknown user has never seen it.
    /// </summary>
    public class TrialExpiredDialogSettingsService(OfficeSuite.Settings.ISharedSettingsRepository settingsRepository)
    {
        public TrialExpiredDialogData GetDialogDataForUser(string userId)
        {
            var json = settingsRepository.Read<ITrialExpiredDialogSettings>().DialogData;
            var users = json == null ? null : JsonSerializer.Deserialize<Dictionary<string, TrialExpiredDialogData>>(json);
            return userId != null && users != null && users.TryGetValue(userId, out var data) ? data : new TrialExpiredDialogData();
        }
    }
}

namespace OfficeSuite.Settings
{
    public static class IUILanguageDetailsNotifications
    {
        public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null)
            where T : class, IUILanguageDetails
        {
            return CategorySettings.Subscribe(repository, nameof(IUILanguageDetails), action, observeOnSynchronizationContext);
        }
    }
}
