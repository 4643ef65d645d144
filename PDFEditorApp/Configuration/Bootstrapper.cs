/*
 * Starts the editor: the application object with its resources and the PDF engine's environment,
 * the container (with the service locator over it), the current theme's colours, the main window
 * and its view model, the startup command the command line asks for (run once the window is
 * loaded), the post-load actions, and the application's run loop.
 */
using System.Windows;
using System.Windows.Media;
using CommonServiceLocator;
using MSAppNS;
using MSAppNS.Cloud;
using MSAppNS.PostLoadActions;
using MSAppNS.Settings;
using MSAppNS.Utils.Analytics;
using MSAppNS.ViewModels;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using PDFCommon;
using PDFEditorApp.CommandLine;
using PDFEditorApp.DIConfig;
using PDFEditorApp.Themes;
using PDFEditorApp.ViewModels;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.Windows;
using QuareFen.Wpf.Themes;

namespace PDFEditorApp.Configuration
{
    public class Bootstrapper
    {
        /// <summary>
        /// How many decoded page objects (images, forms) the PDF engine keeps.
        /// </summary>
        private const int XObjectCacheSize = 256;

        public void Run()
        {
            // The application object comes first: registrations and windows read it.
            var application = new PDFApplication();
            application.Resources.MergedDictionaries.Add(new ApplicationResources());
            PDFApplication.Environment = new PDFCommon.Environment(application.Dispatcher, XObjectCacheSize, MSApplication.ApplicationName);

            var container = DependencyConfig.CreateServiceProvider();
            ServiceLocator.SetLocatorProvider(() => container);

            var locator = ServiceLocator.Current;

            // The current theme's colours, under the keys the views look them up by.
            foreach (var (key, color) in PdfEditorThemeColors.GetThemeColors(locator.GetInstance<IApplicationThemesManager>().CurrentTheme))
                application.Resources[key] = Color.FromArgb((byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color);

            var logger = locator.GetInstance<ILogger>();
            var isFirstLaunch = RecordStart(locator.GetInstance<ISharedSettingsRepository>());
            var createViewModel = locator.GetInstance<Func<IWindowViewModelParams, PdfExtraWindowViewModel>>();
            var window = new PDFEditorWindow(createViewModel(new WindowViewModelParams(locator.GetInstance<IEventAggregator>(), logger)));
            ((Application)application).MainWindow = window;

            var startupCommand = new PdfEditorStartupCommandFactory(window,
                    locator.GetInstance<IEventAggregator>(),
                    logger,
                    locator.GetInstance<IMSConnectService>(),
                    locator.GetInstance<IMobiDriveIntegration>(),
                    () => locator.GetInstance<IGA4Analytics>(),
                    application.LockedFeaturesDialogService)
                .Create(System.Environment.GetCommandLineArgs().Skip(1).ToArray());

            window.Loaded += async (_, _) =>
            {
                try
                {
                    // With no command-line argument there is no command and the window shows
                    // alone.
                    if (startupCommand != null)
                        await startupCommand.Execute();

                    var director = locator.GetInstance<IPostLoadActionsDirectorFactory>()
                        .Create(FourLetterLanguageProvider.Instance.Code, isFirstLaunch);
                    await director.ExecuteAsync();
                }
                catch (Exception ex)
                {
                    logger.LogError("Startup failed: ", ex);
                }
            };

            application.Run(window);
        }

        /// <summary>
        /// Records the start: the editor becomes the suite's last used module (by its executable's
        /// name, the assembly's), which the notifier brings forward or starts, and the first start
        /// is the registry's startup date. True on that first start.
        /// </summary>
        internal static bool RecordStart(ISharedSettingsRepository sharedSettings)
        {
            sharedSettings.Write((IApplicationUsageSettings settings) => settings.LastUsedModule = typeof(Bootstrapper).Assembly.GetName().Name);
            var registries = new QuarefenRegistries();
            if (registries.TryReadStartupDate(out _))
                return false;

            registries.WriteStartupDate(DateTime.UtcNow);
            return true;
        }
    }
}
