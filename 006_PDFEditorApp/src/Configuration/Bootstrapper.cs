/*
 * Starts the editor: the application object with its resources, the container (with the service
 * locator over it), the main window and its view model, the startup command the command line asks
 * for (run once the window is loaded), the post-load actions, and the application's run loop.
 */
using System.Windows;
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
using PDFEditorApp.ViewModels;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.Windows;

namespace PDFEditorApp.Configuration
{
    public class Bootstrapper
    {
        public void Run()
        {
            // The application object comes first: registrations and windows read it.
            var application = new PDFApplication();
            application.Resources.MergedDictionaries.Add(new ApplicationResources());

            var container = DependencyConfig.CreateServiceProvider();
            ServiceLocator.SetLocatorProvider(() => container);

            var locator = ServiceLocator.Current;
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
