/*
 * Runs a single-instance background process that keeps running until something calls Shutdown. It
 * reports errors through Sentry, loads the user's interface language, and shuts down when a
 * different language is saved. OnStartup sets up logging, telemetry, localization and settings
 * subscriptions, and starts the purchase notification service. When MSConnect reports that its
 * setup is done, the tag manager downloads, promotions and Firebase messaging start in that order.
 * Derived classes supply the product apps, the icon, the two notification services and the call to
 * SetupDownloadedFilesNotifications. Teardown goes through Deinitialize, which runs on Exit or on
 * an unhandled exception.
 */
using CommonServiceLocator;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Toolkit.Uwp.Notifications;
using Microsoft.Win32;
using QuareFen;
using QuareFen.Configuration;
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Diagnostics;
using QuareFen.Localization;
using QuareFen.Telemetry;
using QuareFen.Telemetry.SentryIO;
using QuareFen.Windows;
using MSAppNS;
using MSAppNS.Localization;
using MSAppNS.MSConnect;
using MSAppNS.MSConnect.Features;
using MSAppNS.Partners;
using MSAppNS.Settings;
using MSAppNS.TagManager;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using MSAppNS.Utils.Logger;
using Quarefen.Notifications.PurchaseNotification;
using Quarefen.Notifications.Promotions;
using OfficeSuite;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using OfficeSuite.TagManager.Firebase;
using OfficeSuite.TagManager.MsTagManager.Fetch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using  QuareFen.Notifications.Firebase;
using System.IO;
using  Quarefen.Notifications.TagManager;
using QuareFen.Configuration.LocalStorageSettings;

namespace Quarefen.Notifications
{
    public abstract class NotifierApplicationBase : Application
    {
        private readonly string applicationName;
        private readonly string telemetryHost;
        private readonly string tagManagerContainerId;
        private TelemetryRuntime telemetryRuntime;

        protected ILogger logger;
        protected ISharedSettingsRepository sharedSettingsRepository;
        protected IGA4Analytics ga4Analytics;
        private IProductRelevantFeatures productFeatures;

        /// <summary>
        /// Built from the instance name. It answers IsAlreadyRunning, and Deinitialize disposes it
        /// and sets it to null, so a later call skips it.
        /// </summary>
        private ServiceApplication _serviceApp;
        private ReceivedFilesNotificationService receivedFilesNotificationService;
        private TagManagerFilePeriodicDownloader tagManagerPeriodicDownloader;
        protected PurchaseNotificationServiceBase purchaseNotificationService;
        private PromotionsManager _promotionsManager;
        private LanguageSettings languageSettings;
        private IDisposable uiLanguageChangedSubscription;
        /// <summary>
        /// The language code in effect at startup, which LanguageChanged compares each newly saved
        /// code against.
        /// </summary>
        private string _appLanguageLangCode;
        /// <summary>
        /// Filled by reference only in SetupDownloadedFilesNotifications. While it stays empty, the
        /// settings handler can stop the files service but never start it.
        /// </summary>
        private string downloadsFolder = string.Empty;

        private FirebaseNotifications firebaseNotifications;

        protected abstract IEnumerable<string> ProductApps { get; }
        protected abstract string BalloonNotificationIconPath { get; }

        protected NotifierApplicationBase(string instanceName, string applicationName, string telemetryHost, string tagManagerContainerId)
        {
            _serviceApp = new ServiceApplication(instanceName);

            this.applicationName = applicationName;
            this.telemetryHost = telemetryHost;
            this.tagManagerContainerId = tagManagerContainerId;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Runs before the logger is resolved from the locator, so that logger and the "Already
            // running" message come after setup.
            SetupLogger();

            logger = ServiceLocator.Current.GetInstance<ILogger>();

            // A second instance returns here, before telemetry, localization, event handlers or
            // services are set up.
            if (IsAlreadyRunning())
                return;

            var processRegistry = ServiceLocator.Current.GetInstance<IProcessRegistry>();
            AppConfiguration.PrintConfigurationInLog();

            {
                // The filter accepts every level, so Sentry events of all levels are sent.
                Func<Sentry.SentryLevel, bool> ShouldSendSentryEvents = (_) =>
                {
                    return true;
                };

                var runtimeParameters = new TelemetryRuntimeParameters(
                        applicationName: applicationName,
                        telemetryHost: telemetryHost,
                        quareFenDeploymentType: DeploymentTypeDetector.DeploymentType.GetDeploymentTypeName(),
                        shouldSendSentryEvents: ShouldSendSentryEvents,
                        logger: logger
                    );

                telemetryRuntime = new TelemetryRuntime(runtimeParameters);
            }

            sharedSettingsRepository = ServiceLocator.Current.GetInstance<ISharedSettingsRepository>();
            ga4Analytics = ServiceLocator.Current.GetInstance<IGA4Analytics>();
            productFeatures = ServiceLocator.Current.GetInstance<IProductRelevantFeatures>();
            SetupLocalization();
            MergeDictionaries();
            UILanguageDefinitions definitions = new UILanguageDefinitions();
            languageSettings = new LanguageSettings(sharedSettingsRepository);
            UILanguageStore uiLanguageStore = new UILanguageStore(definitions, languageSettings);
            // The culture chosen from the merged resource dictionaries; below it decides the
            // language handed to MSConnect.
            string culture = new CultureSelector(uiLanguageStore, definitions).Select(Application.Current.Resources.MergedDictionaries);

            // With no window to keep the process alive, the app only ends on an explicit Shutdown,
            // such as the one in LanguageChanged.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // An unhandled exception runs the same teardown as a normal exit.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Exit += App_Exit;

            base.OnStartup(e);

            // The handler is attached before InitAsync is called, so it is in place whenever the
            // init-finished event is raised.
            MSConnect.Instance.InitFinished += MsConnectInitFinished;
            string uiLanguage = new MSConnectLanguageProvider().GetLanguageOrDefault(culture);

            MSConnect.Instance.InitAsync(uiLanguage, productFeatures.Features, MsTelemetry.Instance, logger);

            // Both subscriptions pass the SynchronizationContext captured on the startup thread.
            // Deinitialize disposes only this language subscription.
            uiLanguageChangedSubscription = sharedSettingsRepository.SubscribeForNotifications<IUILanguageDetails>(LanguageChanged, SynchronizationContext.Current);
            _appLanguageLangCode = uiLanguageStore.GetLanguage().LangCode;
            logger.LogInfo($"Start with Language: {_appLanguageLangCode}");

            sharedSettingsRepository.SubscribeForNotifications<IGeneralOfficeSettings>(GeneralOfficeSettings_PropertiesChanged, SynchronizationContext.Current);


            

            // The derived class creates the service, and Deinitialize disposes it.
            purchaseNotificationService = CreatePurchaseNotificationService();
            purchaseNotificationService.Start();
            logger.LogInfo($"Abondoned Purchase Notification Service Started");
        }

        protected abstract PurchaseNotificationServiceBase CreatePurchaseNotificationService();

        protected abstract ReceivedFilesNotificationService CreateReceivedFilesNotificationService(IReadOnlyCollection<string> folderPaths);

        /// <summary>
        /// OnStartup never calls this. It resolves the Downloads folder into downloadsFolder and
        /// starts the service only when the stored setting is on. If the folder can't be resolved,
        /// nothing starts, and later turning the setting on can't start it either.
        /// </summary>
        protected async Task SetupDownloadedFilesNotifications()
        {
            if (KnownFolders.TryGetPath(KnownFolder.Downloads, ref downloadsFolder))
            {
                if (GetReceiveNotificationForDownloadedFiles())
                {
                    receivedFilesNotificationService = CreateReceivedFilesNotificationService([downloadsFolder]);
                    await receivedFilesNotificationService.Start();
                    logger.LogInfo($"Received Files Notification Service Started for folder {downloadsFolder}");
                }
            }
        }

        #region Localization

        private void SetupLocalization()
        {
            // Localized strings are looked up by id in the application resources; an entry that is
            // not an LString yields null.
            LocalizersRegistry.ActiveLocalizer = new Localizer((id) => Resources[id] as LString);
        }

        private string MergeDictionaries()
        {
            ILanguageSettings languageSettings = new LanguageSettings(sharedSettingsRepository);
            UILanguageDefinitions definitions = new UILanguageDefinitions();
            UILanguageStore uiLanguageStore = new UILanguageStore(definitions, languageSettings);
            CultureSelector cultureSelector = new CultureSelector(uiLanguageStore, definitions);

            return cultureSelector.Select(Application.Current.Resources.MergedDictionaries);
        }

        #endregion

        #region General Office Settings

        /// <summary>
        /// Acts only when ReceiveNotificationForDownloadedFiles is among the changed names. When
        /// the setting is on and the folder is known, it starts a service unless one already
        /// exists, so there are no duplicates. Otherwise it stops and drops any running service.
        /// Because the handler is async void, an exception from Start is not returned to the code
        /// that raised the notification.
        /// </summary>
        private async void GeneralOfficeSettings_PropertiesChanged(IEnumerable<string> propertyNames)
        {
            if (!propertyNames.Any(p => p == nameof(IGeneralOfficeSettings.ReceiveNotificationForDownloadedFiles)))
                return;

            if (GetReceiveNotificationForDownloadedFiles() && !string.IsNullOrEmpty(downloadsFolder))
            {
                if (receivedFilesNotificationService == null)
                {
                    receivedFilesNotificationService = CreateReceivedFilesNotificationService([downloadsFolder]);
                    await receivedFilesNotificationService.Start();
                    logger.LogInfo($"Received Files Notification Service Started for folder {downloadsFolder}");
                }
            }
            else
            {
                receivedFilesNotificationService?.Stop();
                receivedFilesNotificationService = null;
                logger.LogInfo($"Received Files Notification Service Stopped for folder {downloadsFolder}");
            }
        }

        #endregion

        /// <summary>
        /// Raised from base.OnExit, so this runs before OnExit disposes telemetry and Firebase.
        /// </summary>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            Deinitialize();

            ServiceLocator.Current.GetInstance<ApplicationShutDownDisposables>()?.Dispose();
        }

        /// <summary>
        /// Can run twice, after an unhandled exception and again on Exit. Setting _serviceApp to
        /// null makes the repeat skip it. It also detaches both event handlers, so later exceptions
        /// or exits no longer call back here.
        /// </summary>
        protected virtual void Deinitialize()
        {
            if (_serviceApp != null)
            {
                _serviceApp.Dispose();
                _serviceApp = null;
            }

            uiLanguageChangedSubscription?.Dispose();

            tagManagerPeriodicDownloader?.Dispose();

            purchaseNotificationService?.Dispose();

            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            Exit -= App_Exit;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Deinitialize();
        }

        private bool GetReceiveNotificationForDownloadedFiles()
        {
            IGeneralOfficeSettings s = sharedSettingsRepository.Read<IGeneralOfficeSettings>();
            return s.ReceiveNotificationForDownloadedFiles;
        }

        #region MSConnect
        /// <summary>
        /// Runs once MSConnect reports that setup has finished. Tag manager downloads start only if
        /// a container id was given, and they sync in Wifi mode. Promotions come next, and Firebase
        /// comes last inside a try, so a Firebase failure is logged and leaves the earlier services
        /// running.
        /// </summary>
        private void MsConnectInitFinished(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(tagManagerContainerId))
            {
                var creator = new TagManagerPeriodicDownloaderCreator(
                    containerId: tagManagerContainerId,
                    settingsStorage: new NotificationsTagManagerSettingsStorage());

                tagManagerPeriodicDownloader = creator.Create();
                tagManagerPeriodicDownloader.Start(SyncMode.Wifi);
            }

            StartPromotionsIfAllowed();

            try
            {
                logger = ServiceLocator.Current.GetService<ILogger>();
                var firebaseConfig = ServiceLocator.Current.GetInstance<IFireBaseConfig>();
                var dispatcher = ServiceLocator.Current.GetService<IDispatcher>();
                var telemetry = ServiceLocator.Current.GetService<ITelemetry>();
                var firebaseLoggerFactory = ServiceLocator.Current.GetService<FirebaseLoggerFactory>();

                firebaseNotifications = new FirebaseNotifications(logger, dispatcher,
                        firebaseConfig, firebaseLoggerFactory, MSConnect.Instance); 

            firebaseNotifications.Setup();


            }
            catch (Exception ex)
            { 
                logger.LogError($"Failed to setup firebase notifications:", ex); 
            }

        }

        #endregion

        #region Promotions

        /// <summary>
        /// Promotions are refused only when the partner registry reports the partner tested in
        /// IsBriveriaPartner.
        /// </summary>
        private bool ArePromotionsAllowed()
        {
            bool result = true;

            if (result)
                result = !IsBriveriaPartner();

            return result;
        }

        private bool IsBriveriaPartner()
        {
            PartnerRegistryProvider provider = new PartnerRegistryProvider();
            // Returns false when the registry yields no partner name.
            return provider.TryProvide(out PartnerName partnerName) &&
                partnerName == PartnerName.Briveria;
        }

        private void StartPromotionsIfAllowed()
        {
            if (!ArePromotionsAllowed())
                return;

            // Uses the product apps and icon path that the derived class supplies, along with the
            // shared settings and analytics resolved in OnStartup.
            _promotionsManager = new PromotionsManager(BalloonNotificationIconPath,
                ProductApps,
                sharedSettingsRepository,
                ga4Analytics);

            _promotionsManager.Start();
        }

        /// <summary>
        /// Only a change to LangCode counts; other changed language details are ignored.
        /// </summary>
        private void LanguageChanged(IEnumerable<string> propertiesChanged)
        {
            const string languageCodePropertyName = nameof(UILanguageDetails.LangCode);
            if (!propertiesChanged.Any(propertyName => propertyName == languageCodePropertyName))
                return;

            logger.LogInfo("Settings UserLanguage changed: LangCode");
            string languageCode = languageSettings.LanguageDetails.LangCode;
            // This is a case-insensitive prefix test. With "en-US" at startup, a new "en" keeps
            // the app running, while a new "de" shuts it down. A null on either side never causes
            // a shutdown.
            if (languageCode == null || _appLanguageLangCode == null || _appLanguageLangCode.StartsWith(languageCode, StringComparison.OrdinalIgnoreCase))
                return;

            logger.LogInfo(
                $"Language changed. Old language: {_appLanguageLangCode}. New language: {languageCode}. Shutting down...");
            // Shutdown raises Exit and OnExit, so App_Exit, Deinitialize and OnExit clean up
            // before the process ends.
            Shutdown();
        }

        #endregion

        #region Already running

        protected bool IsAlreadyRunning()
        {
            // Asks the ServiceApplication built from the instance name passed to the constructor.
            if (_serviceApp.IsAlreadyRunning())
            {
                logger.LogInfo("Already running.");
                return true;
            }

            return false;
        }

        #endregion

        #region Exit
        /// <summary>
        /// base.OnExit raises Exit first, so Deinitialize and the shutdown disposables run before
        /// telemetry and Firebase are disposed.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            telemetryRuntime?.Dispose();

            firebaseNotifications?.Dispose();
        }

        #endregion

        #region Logger

        private void SetupLogger()
        {
            MSLog.Setup(
                writeDuningRelease: AppConfiguration.WriteDebugLogsInRelease,
                writeTimeMeasurmentMark: AppConfiguration.LogTimeMeasurement
                );
        }
        #endregion
    }
}
