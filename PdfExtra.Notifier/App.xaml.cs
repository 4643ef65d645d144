/*
 * Starts the notifier: it builds the dependency container and runs the base startup. Then, only in
 * the first running instance, it sets up downloaded-file notifications and, when custom
 * notifications are enabled, resolves the long-term free-user promo service. A second instance
 * shuts itself down. The base class gets its product-specific purchase and received-files services
 * through the two factory overrides, which resolve their collaborators from ServiceLocator and add
 * the inherited settings repository and analytics objects. Teardown runs in two steps:
 * Deinitialize disposes the promo service, and OnExit disposes the container after the base exit
 * has run.
 */
using Quarefen.Notifications;
using Quarefen.Notifications.PurchaseNotification;
using QuareFen.Modules;
using MSAppNS.InstanceRunner;
using MSAppNS.TagManager;
using Sentry;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using PdfExtra.Notifier.DIConfig;
using PdfExtra.Notifier.LongTermFreeUserNotification;
using PdfExtra.Notifier.PurchaseNotification;
using PdfExtra.Notifier.ReceivedFilesNotification;
using MSAppNS;
using MSAppNS.Utils.Analytics;
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.TagManager.Providers.ReceivedFilesNotification;
using MSAppNS.AppMode;
using OfficeSuite.DependencyInjection;
using OfficeSuite.Settings;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Localization.Resources;

namespace PdfExtra.Notifier
{
    public partial class App : NotifierApplicationBase
    {
        private const string PdfExtraProcessName = "GalleTra";
        private const string InstanceName = "DD0898F5-F1CD-454F-A1AB-2F5F10ADAD57";
        private const string ApplicationName = "GalleTra.Notifier";
        private const string TelemetryHost = "https://SENTRY_PUBLIC_KEY_PLACEHOLDER@errors.example/3";
        private const string TagManagerContainerId = "GTM-NOTIFIER-PLACEHOLDER";
        /// <summary>
        /// Stays null in a second instance or when custom notifications are off, which is why
        /// Deinitialize disposes it with a null check.
        /// </summary>
        private LongTermFreeUserPromoNotificationService? promoNotificationService = null;
        /// <summary>
        /// Holds one process name; the same list is handed to the purchase notification service as
        /// its product names.
        /// </summary>
        protected override IEnumerable<string> ProductApps { get; } = [PdfExtraProcessName];
        protected override string BalloonNotificationIconPath { get; } = "/PDFExtra.ico";
        private IRegistrationContainer? registrationContainer = null;

        public App() : base(InstanceName, ApplicationName, TelemetryHost, TagManagerContainerId)
        {
        }

        /// <summary>
        /// The container is created before base startup, so every ServiceLocator lookup in this
        /// class happens after it exists.
        /// </summary>
        protected sealed override async void OnStartup(StartupEventArgs e)
        {
            //Initialize DI
            registrationContainer = DependencyConfig.Setup();
            base.OnStartup(e);
            if (IsAlreadyRunning() == false)
            {
                await SetupDownloadedFilesNotifications();

                if (AppConfiguration.CustomNotificationsEnabled)
                {
                    // Resolve the service early so it's subscribed to settings and configuration changes.
                    promoNotificationService = ServiceLocator.Current.GetInstance<LongTermFreeUserPromoNotificationService>();
                }
            }
            else
            {
                Shutdown();
            }
        }

        protected override void Deinitialize()
        {
            promoNotificationService?.Dispose();
            base.Deinitialize();
        }

        protected override PurchaseNotificationServiceBase CreatePurchaseNotificationService()
        {
            var abandonedPurchaseConfigProvider = ServiceLocator
                .Current
                .GetInstance<IAbandonedPurchaseConfigProvider>();
            var applicationMode = ServiceLocator.Current.GetInstance<IApplicationMode>();

            // The delay passed on comes from AppConfiguration and is named in seconds.
            return new PdfEditorPurchaseNotificationService(
                sharedSettingsRepository,
                abandonedPurchaseConfigProvider,
                ga4Analytics,
                applicationMode,
                ProductApps,
                AppConfiguration.PurchaseNotificationDelayInSeconds);
        }

        protected override ReceivedFilesNotificationService CreateReceivedFilesNotificationService(IReadOnlyCollection<string> folderPaths)
        {
            var logger = ServiceLocator.Current.GetInstance<ILogger>();
            var receivedFilesNotificationConfigProvider = ServiceLocator.Current.GetInstance<IReceivedFilesNotificationConfigProvider>();

            return new PdfExtraReceivedFilesNotificationService(folderPaths, logger, ga4Analytics, receivedFilesNotificationConfigProvider);
        }
        protected override void OnExit(ExitEventArgs e)
        {
            // Base exit runs first, so the container outlives it; clearing the field afterwards
            // keeps a second call from disposing it again.
            base.OnExit(e);
            registrationContainer?.Dispose();
            registrationContainer = null;
        }
    }
}
