/*
 * What the editor writes for the notifier to read, each program with its own settings
 * repository on the suite's shared file as two processes have: the editor's start is the module
 * the notifier brings forward and the first start it dates promos from, a cart the editor
 * closes unpaid is reminded of by the running notifier, and the received-files notifications the
 * editor's settings page switches on reach the running notifier.
 */
using System.Collections.Concurrent;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Settings;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.Utils.Analytics;
using OfficeSuite.DependencyInjection;
using OfficeSuite.Settings;
using PDFEditorApp.Configuration;
using PDFEditorApp.GoPremium;
using PDFEditorApp.ViewModels.FileMenu;
using PdfExtra.Notifier.DIConfig;
using PdfExtra.Notifier.PurchaseNotification;
using QuareFen.Notifications;
using QuareFen.Windows;
using Xunit;

namespace Notifier.Tests
{
    /// <summary>
    /// Pairs the notifier's container with a second settings repository opened on
    /// shared-settings.json, one folder above the application data directory, as the editor's side.
    /// Each test checks one exchange through that file. The first test clears the registry file and
    /// installs PDFExtra before recording a start. The second test diverts the purchase service's
    /// posts to a queue and runs them by hand. The third test waits on the notifier's change
    /// subscription.
    /// </summary>
    public class EditorMeetsNotifierTests
    {
        /// <summary>
        /// Each call opens a new repository on the shared file, and each caller disposes its own
        /// instance.
        /// </summary>
        private static SharedSettingsRepository EditorSharedSettings() =>
            new(Path.Combine(PathConstants.ApplicationDataDirectory, "..", "shared-settings.json"));

        [Fact]
        public void EditorsStartIsTheModuleTheNotifierStartsAndTheFirstStartItDatesFrom()
        {
            var registry = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuareFen", "registry.json");
            // Deleting any registry file left by an earlier test makes the start below the first
            // one recorded.
            if (File.Exists(registry))
                File.Delete(registry);
            global::Windows.StandIn.Save(new global::Windows.PackageState { Installed = [new global::Windows.PackageRecord { Name = "QuareFen.PDFExtra" }] });
            using IRegistrationContainer container = DependencyConfig.Setup();
            using var editorSettings = EditorSharedSettings();

            // The first RecordStart reports true and a repeat reports false, so only the first
            // start counts.
            Assert.True(Bootstrapper.RecordStart(editorSettings));
            Assert.False(Bootstrapper.RecordStart(editorSettings));

            // The notifier's registry now holds a startup date from the last minute, written by
            // the editor's first start.
            Assert.True(container.GetInstance<QuarefenRegistries>().TryReadStartupDate(out var startupDate));
            Assert.InRange(DateTime.UtcNow - startupDate, TimeSpan.Zero, TimeSpan.FromMinutes(1));
            int logLength = File.Exists(global::Windows.StandIn.LogFile) ? File.ReadAllLines(global::Windows.StandIn.LogFile).Length : 0;
            // GalleTra is the only suite app name and PDFExtra is installed, so the launcher is
            // expected to log a PDFExtra launch in HighOffer mode.
            new ModuleLauncher(["GalleTra"], container.GetInstance<ISharedSettingsRepository>()).LaunchLastUsedOrActivateRunning(ActivationProcessType.FreeHighOffer);
            Assert.Contains(File.ReadAllLines(global::Windows.StandIn.LogFile).Skip(logLength), line => line.EndsWith("Launched PDFExtra (HighOffer)"));
        }

        [Fact]
        public void CartClosedUnpaidInTheEditorIsRemindedByTheRunningNotifier()
        {
            using IRegistrationContainer container = DependencyConfig.Setup();
            var notifierSettings = container.GetInstance<ISharedSettingsRepository>();
            var configProvider = container.GetInstance<IAbandonedPurchaseConfigProvider>();
            notifierSettings.Write((IAbandonedPurchaseSettings s) => s.CartAbandonedUtc = s.NotificationShownUtc);
            var uiThread = new NotifierTests.UiThreadContext();
            // Posts made on this thread now go into uiThread's queue instead of running, and the
            // test takes and runs them itself.
            SynchronizationContext.SetSynchronizationContext(uiThread);
            // A delay of zero makes the reminder due as soon as the editor's close is seen.
            using var service = new PdfEditorPurchaseNotificationService(notifierSettings, configProvider,
                container.GetInstance<IGA4Analytics>(), new ApplicationMode(), ["GalleTra"], purchaseNotificationDelay: 0);
            service.Start();
            using var editorSettings = EditorSharedSettings();

            // Only the shared settings and the config provider are given to the dialog, and
            // closing it unpaid is what the notifier must pick up.
            new StripeMandatorySignInPaymentDialogViewModel(null, null, editorSettings, configProvider, null, null, null, null, null).OnDialogClosed();

            // The first post arrives within five seconds and is run by hand; it yields a second
            // post whose run goes to show the popup.
            Assert.True(uiThread.Posted.TryTake(out var schedule, TimeSpan.FromSeconds(5)));
            schedule();
            Assert.True(uiThread.Posted.TryTake(out var showIfDue, TimeSpan.FromSeconds(5)));
            NotifierTests.AssertGoesToShowPopup(showIfDue);
        }

        [Fact]
        public void ReceivedFilesNotificationsSwitchedOnInTheEditorsSettingsReachTheRunningNotifier()
        {
            using IRegistrationContainer container = DependencyConfig.Setup();
            var notifierSettings = container.GetInstance<ISharedSettingsRepository>();
            // The setting starts off, so switching it on below is a real change for the
            // subscription to report.
            notifierSettings.Write((IGeneralOfficeSettings s) => s.ReceiveNotificationForDownloadedFiles = false);
            using var editorSettings = EditorSharedSettings();
            var page = new PdfExtraFileMenuSettingsViewModel(true, null, null, editorSettings, null, null);
            var changed = new BlockingCollection<IEnumerable<string>>();
            // Each change notification adds the changed setting names to the queue, and disposing
            // the subscription ends it.
            using var subscription = notifierSettings.SubscribeForNotifications<IGeneralOfficeSettings>(changed.Add);

            page.ReceiveNotifications = true;

            // Within five seconds the notifier is told this setting changed and reads the new
            // value.
            Assert.True(changed.TryTake(out var names, TimeSpan.FromSeconds(5)));
            Assert.Contains(nameof(IGeneralOfficeSettings.ReceiveNotificationForDownloadedFiles), names);
            Assert.True(notifierSettings.Read<IGeneralOfficeSettings>().ReceiveNotificationForDownloadedFiles);
        }
    }
}
