/*
 * Stand-in for the maker's container registrations the apps call (OfficeSuite.DependencyInjection,
 * OfficeSuite.Localization): the services every app of the suite shares (log, messenger, clock,
 * settings, file system, language, window lifetime), the recent files, the themes and the
 * localization sources. The store, analytics, tag-manager and feedback registrations belong to
 * those parts.
 */
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using MSAppNS;
using MSAppNS.ApplicationLifetime;
using MSAppNS.Controls.FileMenuWindow.Info;
using MSAppNS.Controls.FileMenuWindow.ViewModels;
using MSAppNS.FileSystemIO;
using MSAppNS.Localization;
using QuareFen.Localization;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.Services;
using OfficeSuite.Settings;
using Prism.Events;
using QuareFen.Constants;
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Logging;
using QuareFen.Wpf.Controls.Themes;
using QuareFen.Wpf.Themes;

namespace OfficeSuite.DependencyInjection
{
    public static class OfficeSuiteRegistrations
    {
        /// <summary>
        /// The log (one file per process), the messenger, the clock, the app's and the suite's
        /// settings, the local file system, the user's language and the application's lifetime.
        /// </summary>
        public static IServiceCollection RegisterCommonDependencies(this IServiceCollection services, ProcessType processType, string processName)
        {
            var directory = PathConstants.ApplicationDataDirectory;
            return services
                .AddSingleton<ILogger>(_ => new QuareFenLoggerAdapter(new LoggerFactory().CreateZLogger(builder => builder
                    .SetMinimumLevel(LogLevel.Info)
                    .SetRollingFileName(Path.Combine(directory, "Logs", processName + ".log")))))
                .AddSingleton<IEventAggregator, EventAggregator>()
                .AddSingleton<IDispatcher, ApplicationDispatcher>()
                .AddSingleton<IDateTimeProvider, DateTimeProvider>()
                .AddSingleton<IApplicationSettingsRepository>(_ => new ApplicationSettingsRepository(Path.Combine(directory, processName + "-settings.json")))
                .AddSingleton<ISharedSettingsRepository>(_ => new SharedSettingsRepository(Path.Combine(directory, "..", "shared-settings.json")))
                .AddSingleton<IFileSystem, LocalFileSystem>()
                .AddSingleton<IUILanguageStore>(sp => new UILanguageStore(new UILanguageDefinitions(), new LanguageSettings(sp.GetService<ISharedSettingsRepository>())))
                .AddSingleton<IApplicationLifetime, ApplicationLifetime>()
                .AddTransient<IFileLocationFactory, FileLocationFactory>()
                .AddSingleton<ProfileImages>()
                .AddSingleton<IProfileImages, ProfileImages>();
        }

        public static IServiceCollection RegisterRecentFilesRepository(this IServiceCollection services) =>
            services.AddSingleton<IRecentFoldersStorage, RecentFoldersStorage>();

        /// <summary>
        /// The recent files list of the file menu, for the files of the given kind.
        /// </summary>
        public static IServiceCollection RegisterRecentFilesViewModel(this IServiceCollection services, string kind, IEnumerable<string> extensions) =>
            services.AddTransient<RecentFilesViewModel>();

        /// <summary>
        /// The themes the app shows: its settings, resources, images and what it supports.
        /// </summary>
        public static IServiceCollection RegisterThemesDependencies<TSettings, TResources, TSupport, TImages>(this IServiceCollection services)
            where TSettings : ThemesSettings
            where TResources : class
            where TSupport : class, IThemesSupport
            where TImages : class
        {
            return services
                .AddSingleton<IApplicationThemeStorage, ApplicationThemeStorage>()
                .AddSingleton<IThemesSupport, TSupport>()
                .AddSingleton<TSettings>()
                .AddSingleton<ThemesSettings, TSettings>()
                .AddSingleton<IApplicationThemesManager, TSettings>()
                .AddSingleton<TResources>()
                .AddSingleton<TImages>();
        }
    }

    /// <summary>
    /// The UI thread's dispatcher.
    /// </summary>
    public class ApplicationDispatcher : IDispatcher
    {
        public System.Windows.Threading.Dispatcher Dispatcher { get; } = System.Windows.Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher;
    }
}

namespace OfficeSuite.Localization
{
    /// <summary>
    /// The string sources of the app: the active localizer first, then each registered resource
    /// manager in turn; a key none knows stays as it is.
    /// </summary>
    public static class LocalizersRegistry
    {
        private static readonly List<IResourceManager> managers = new();

        public static Localizer ActiveLocalizer { get; set; }

        public static void Register(IEnumerable<IResourceManager> resourceManagers) => managers.AddRange(resourceManagers);

        public static string Localize(string key) => ActiveLocalizer?.Localize(key) ?? managers.Select(manager => manager.GetString(key)).FirstOrDefault(text => text != null) ?? key;

        public static IServiceCollection AddLocalizations(this IServiceCollection services, IEnumerable<IResourceManager> resourceManagers)
        {
            var list = resourceManagers.ToList();
            Register(list);
            return services.AddSingleton<IReadOnlyList<IResourceManager>>(list);
        }
    }
}
