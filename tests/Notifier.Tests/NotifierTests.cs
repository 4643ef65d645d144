/*
 * The notifier's jobs through its own container (DependencyConfig.Setup, as App starts it) and
 * services: what App and its base resolve, the PDF strings among its localization sources, the
 * abandoned-purchase reminder and the long-term free user promo. The popups are WPF controls, which cannot be made here: a service that goes to show
 * one fails loading WPF, which is how these tests see that it would have been shown.
 */
using System.Collections.Concurrent;
using CommonServiceLocator;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.MSConnect.Features;
using MSAppNS.Settings;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.TagManager.Providers.ReceivedFilesNotification;
using MSAppNS.Utils.Analytics;
using OfficeSuite;
using OfficeSuite.DependencyInjection;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using OfficeSuite.TagManager.Firebase;
using Pdf.Localization.Resources;
using PDFCommon.Settings;
using PDFEditor.Apps.Common.Settings;
using PdfExtra.Notifier.DIConfig;
using PdfExtra.Notifier.LongTermFreeUserNotification;
using PdfExtra.Notifier.PurchaseNotification;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Diagnostics;
using QuareFen.Notifications.Firebase;
using QuareFen.Telemetry;
using Tests.Shared;
using Xunit;

namespace Notifier.Tests
{
    /// <summary>
    /// Builds the notifier's container with DependencyConfig.Setup and tests what it resolves, its
    /// localization, and two services. The reminder tests replace the current
    /// SynchronizationContext with a queue, so the posted reminder check can be caught and run on
    /// the test thread. The promo test writes tag-manager values and the registry's startup date
    /// into the data folder, then resolves the promo service; resolving it is where any showing
    /// happens. A popup that would be shown fails while loading WPF, and AssertGoesToShowPopup
    /// treats that failure as a pass.
    /// </summary>
    public class NotifierTests
    {
        /// <summary>
        /// The reminder delay, on the same seconds scale as cartLeftSecondsAgo; tests pass one more
        /// than this to be past it.
        /// </summary>
        private const int PurchaseReminderDelay = 60;

        /// <summary>
        /// Catches every Post in a blocking queue instead of running it, so a test can wait for the
        /// posted work and then run it.
        /// </summary>
        internal sealed class UiThreadContext : SynchronizationContext
        {
            public BlockingCollection<Action> Posted { get; } = new();

            public override void Post(SendOrPostCallback callback, object state) => Posted.Add(() => callback(state));
        }

        /// <summary>
        /// Passes only if the action throws and the exception text, which includes inner
        /// exceptions, names PresentationFramework, the WPF assembly a popup needs.
        /// </summary>
        internal static void AssertGoesToShowPopup(Action action)
        {
            var exception = Assert.ThrowsAny<Exception>(action);
            Assert.Contains("PresentationFramework", exception.ToString());
        }

        [Fact]
        public void ContainerResolvesWhatAppAndItsBaseAskFor()
        {
            using IRegistrationContainer container = DependencyConfig.Setup();

            // Setup also installs the container as ServiceLocator.Current, and each type below is
            // resolved through it.
            Assert.Same(container, ServiceLocator.Current);
            foreach (var type in new[]
            {
                typeof(ILogger), typeof(IProcessRegistry), typeof(ISharedSettingsRepository), typeof(IGA4Analytics),
                typeof(IProductRelevantFeatures), typeof(ApplicationShutDownDisposables), typeof(IFireBaseConfig), typeof(IDispatcher),
                typeof(ITelemetry), typeof(FirebaseLoggerFactory), typeof(IAbandonedPurchaseConfigProvider), typeof(IApplicationMode),
                typeof(IReceivedFilesNotificationConfigProvider),
            })
            {
                Assert.NotNull(ServiceLocator.Current.GetInstance(type));
            }

            // Disposed straight after resolving, since the test needs only that it resolves.
            ServiceLocator.Current.GetInstance<LongTermFreeUserPromoNotificationService>().Dispose();
        }

        [Fact]
        public void ContainerRegistersThePdfStringsForLocalization()
        {
            using IRegistrationContainer container = DependencyConfig.Setup();

            // Localizing the resource's name must yield the resource's text, and the next line
            // checks that the two differ, so a lookup returning the name itself could not pass.
            Assert.Equal(PdfStrings.LongTermFreeUsersPromoTitle2, LocalizersRegistry.Localize(nameof(PdfStrings.LongTermFreeUsersPromoTitle2)));
            Assert.NotEqual(nameof(PdfStrings.LongTermFreeUsersPromoTitle2), PdfStrings.LongTermFreeUsersPromoTitle2);
        }

        [Fact]
        public void AbandonedCartIsRemindedAfterTheDelayToAUserWhoIsNotPremium()
        {
            using IRegistrationContainer container = DependencyConfig.Setup();
            var premium = new TestApplicationMode().Change(TestApplicationMode.Premium);

            // The cart was left just now, so nothing is posted within a second and the helper
            // returns null.
            Assert.Null(StartAndWaitForReminder(container, container.GetInstance<IApplicationMode>(), cartLeftSecondsAgo: 0));
            // Past the delay with the container's mode, the posted check goes to show the popup.
            AssertGoesToShowPopup(StartAndWaitForReminder(container, container.GetInstance<IApplicationMode>(), cartLeftSecondsAgo: PurchaseReminderDelay + 1));
            // Premium mode: a check is posted and runs without showing; a null return would throw
            // NullReferenceException here, and a showing would throw on WPF.
            StartAndWaitForReminder(container, premium, cartLeftSecondsAgo: PurchaseReminderDelay + 1)();
        }

        private static Action StartAndWaitForReminder(IRegistrationContainer container, IApplicationMode applicationMode, int cartLeftSecondsAgo)
        {
            var settings = container.GetInstance<ISharedSettingsRepository>();
            // The abandon time is set the given seconds before now; 0 means just now.
            settings.Write((IAbandonedPurchaseSettings s) => s.CartAbandonedUtc = DateTime.UtcNow.AddSeconds(-cartLeftSecondsAgo));
            var uiThread = new UiThreadContext();
            SynchronizationContext.SetSynchronizationContext(uiThread);
            // The service is disposed on return, after its first post has been taken.
            using var service = new PdfEditorPurchaseNotificationService(settings, container.GetInstance<IAbandonedPurchaseConfigProvider>(),
                container.GetInstance<IGA4Analytics>(), applicationMode, ["GalleTra"], PurchaseReminderDelay);

            service.Start();

            // Waits up to one second for the service's first post and returns that action unrun,
            // so the caller chooses how to run it.
            return uiThread.Posted.TryTake(out var showIfDue, TimeSpan.FromSeconds(1)) ? showIfDue : null;
        }

        [Fact]
        public void PromoIsShownWhenThereIsAPromoStateTheEditorIsClosedAndTheFrequencyAllows()
        {
            Directory.CreateDirectory(PathConstants.ApplicationDataDirectory);
            File.WriteAllText(Path.Combine(PathConstants.ApplicationDataDirectory, "TagManager.json"),
                """{ "LongTermFreeUserPromoIsEnabled": true, "LongTermFreeUserPromoNotificationIsEnabled": true }""");
            using IRegistrationContainer container = DependencyConfig.Setup();
            var sharedSettings = container.GetInstance<ISharedSettingsRepository>();
            // Each call resolves the promo service and disposes it; any showing happens during
            // resolution.
            Action resolvePromoService = () => container.GetInstance<LongTermFreeUserPromoNotificationService>().Dispose();

            // Installed 200 days ago, but no editor close has been recorded, so nothing is shown.
            InstalledDaysAgo(200);
            resolvePromoService();

            // The editor closed ten days ago, but the install is only ten days old, so still
            // nothing is shown.
            sharedSettings.Write((IPdfExtraCommonSettings s) => s.LastClosed = DateTime.UtcNow.AddDays(-10));
            InstalledDaysAgo(10);
            resolvePromoService();

            // Both conditions now hold, an old install and a closed editor, so resolving goes to
            // show the popup.
            InstalledDaysAgo(200);
            AssertGoesToShowPopup(resolvePromoService);

            // A display yesterday, stored in application settings, lets the frequency block this
            // one, so nothing is shown.
            container.GetInstance<IApplicationSettingsRepository>().Write((ILongTermFreeUserPromoNotificationSettings s) => s.LastDisplayed = DateTime.UtcNow.AddDays(-1));
            resolvePromoService();
        }

        private static void InstalledDaysAgo(int days)
        {
            // Writes the registry file the container reads the first start from, dated the given
            // days back in round-trip format.
            File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuareFen", "registry.json"),
                $$"""{ "StartupDate": "{{DateTime.UtcNow.AddDays(-days):O}}" }""");
        }
    }
}
