/*
 * The trial-expired notification's status is kept per user as JSON, it is not shown again
 * once acted on or dismissed after its second showing, and Upgrade's module launcher starts the last
 * used module in expired-trial mode, or brings a running suite app forward.
 */
using System.Diagnostics;
using MSAppNS.AppMode;
using MSAppNS.Installations;
using MSAppNS.Settings;
using QuareFen.MSConnect;
using QuareFen.Modules;
using QuareFen.Notifications;
using QuareFen.Notifications.TrialExpiredNotification;
using Windows;
using Tests.Shared;
using Xunit;

namespace Notifications.Tests
{
    /// <summary>
    /// Drives the trial-expired status store and the module launcher against a fresh shared
    /// settings file in each test. The store keeps JSON per account in one settings string. The
    /// tests read that string back and also edit it as text, moving today's display dates to
    /// yesterday so the next check falls on a new day. The service subclass throws if it builds the
    /// notification, so a Start that returns proves nothing was shown. The launcher tests write
    /// installed packages through StandIn and read its log for launches and bring-to-front lines.
    /// </summary>
    public class TrialExpiredNotificationTests
    {
        /// <summary>
        /// Gives the service a fixed user carrying the given account name.
        /// </summary>
        private sealed class SignedInUser(string account) : IUserProvider
        {
            public User User { get; } = new(true, account);
        }

        /// <summary>
        /// The popup is a WPF control, which cannot be made here: a service that decides to show
        /// it fails, so these tests only follow the paths that show nothing.
        /// </summary>
        private sealed class TrialExpiredNotificationService(ModuleLauncher launcher, TrialExpiredNotificationSettingsService settings, IUserProvider user, TrialExpiredDialogSettingsService dialog)
            : TrialExpiredNotificationServiceBase(new TestApplicationMode { IsTrialWithoutCardExpiredSubscription = true }, launcher, settings, user, dialog)
        {
            // Any path that decides to show the notification reaches this override and throws,
            // failing the test.
            protected override ActionNotification CreateTrialExpiredNotification() => throw new InvalidOperationException("shown");
        }

        /// <summary>
        /// Within one atomic read-write, replaces every occurrence of today's UTC date in the
        /// stored text with yesterday's. Counts are kept while the displays appear a day old.
        /// </summary>
        private static void MoveDisplaysToYesterday(OfficeSuite.Settings.ISharedSettingsRepository settings)
        {
            settings.ReadWriteAtomic((ITrialExpiredNotificationSettings s) => s.NotificationData = s.NotificationData.Replace(DateTime.UtcNow.ToString("yyyy-MM-dd"), DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd")));
        }

        private static void Install(Modules module) => StandIn.Save(new PackageState { Installed = [new PackageRecord { Name = OfficeSuiteApplications.PackageNameOf(module) }] });

        [Fact]
        public void StatusIsStoredPerUserAsJsonAndActedOnNotificationIsNotShownAgain()
        {
            var settings = TestEnvironment.NewSettings();
            var status = new TrialExpiredNotificationSettingsService(settings);

            // Alice is shown and then acts, bob is only shown, and a null account must be accepted
            // without throwing.
            status.SaveDisplayed("alice");
            status.SaveExecuted("alice");
            status.SaveDisplayed("bob");
            status.SaveDisplayed(null);

            Assert.Contains("\"alice\"", settings.Read<ITrialExpiredNotificationSettings>().NotificationData);
            // A new service over the same settings reads back the first one's writes: one display,
            // with the action taken.
            var alice = new TrialExpiredNotificationSettingsService(settings).GetNotificationData("alice");
            Assert.True(alice.ActionExecuted);
            Assert.Equal(1, alice.DisplayCount);
            Assert.False(new TrialExpiredNotificationSettingsService(settings).GetNotificationData("bob").ActionExecuted);

            // Shown yesterday and acted on: nothing is shown on the next check.
            MoveDisplaysToYesterday(settings);
            var launcher = new ModuleLauncher(["GalleTra"], settings);
            new TrialExpiredNotificationService(launcher, status, new SignedInUser("alice"), new TrialExpiredDialogSettingsService(settings)).Start();
            // The count stays at 1, so Start added no display.
            Assert.Equal(1, status.GetNotificationData("alice").DisplayCount);
        }

        [Fact]
        public void NotificationDismissedAfterItsSecondShowingIsNotShownAgain()
        {
            var settings = TestEnvironment.NewSettings();
            var status = new TrialExpiredNotificationSettingsService(settings);
            // Two displays followed by a dismissal, which the test expects to end the notification
            // for good.
            status.SaveDisplayed("carol");
            status.SaveDisplayed("carol");
            status.SaveDismissed("carol");
            MoveDisplaysToYesterday(settings);

            new TrialExpiredNotificationService(new ModuleLauncher(["GalleTra"], settings), status, new SignedInUser("carol"), new TrialExpiredDialogSettingsService(settings)).Start();

            // The count is still 2 after Start, so no third showing was attempted.
            Assert.Equal(2, status.GetNotificationData("carol").DisplayCount);
        }

        [Fact]
        public void UpgradeLaunchesLastUsedModuleInExpiredTrialModeWhenNoSuiteAppRuns()
        {
            var settings = TestEnvironment.NewSettings();
            // The last used module is GalleTra, but only PDFExtra's package is installed, and the
            // expected line names PDFExtra in ExpiredTrial mode.
            settings.Write((IApplicationUsageSettings s) => s.LastUsedModule = "GalleTra");
            Install(Modules.PDFExtra);
            int logLength = TestEnvironment.LogLength;

            new ModuleLauncher(["GalleTra"], settings).LaunchLastUsedOrActivateRunning(ActivationProcessType.ExpiredTrialWithoutCreditCard);

            Assert.Contains(TestEnvironment.LogSince(logLength), line => line.EndsWith("Launched PDFExtra (ExpiredTrial)"));
        }

        [Fact]
        public void RunningSuiteAppIsBroughtForwardWithTheActivationRecorded()
        {
            var settings = TestEnvironment.NewSettings();
            settings.Write((IApplicationUsageSettings s) => s.LastUsedModule = "GalleTra");
            // The test process plays the running suite app: its name is the only app name passed
            // to the launcher below.
            var running = Process.GetCurrentProcess();
            int logLength = TestEnvironment.LogLength;

            new ModuleLauncher([running.ProcessName], settings).LaunchLastUsedOrActivateRunning(ActivationProcessType.ExpiredTrialWithoutCreditCard);

            // Last used "GalleTra" does not run, so the first running app of that name is taken.
            var activation = settings.Read<IActivationProcessSettings>();
            // Bringing an app forward records the activation type and process id in shared
            // settings, and the id must resolve to a live process of that name.
            Assert.Equal(ActivationProcessType.ExpiredTrialWithoutCreditCard, activation.ActivationType);
            Assert.Equal(running.ProcessName, Process.GetProcessById(activation.ActivatedProcessId).ProcessName);
            Assert.Contains(TestEnvironment.LogSince(logLength), line => line.EndsWith($"Brought to front {running.ProcessName} ({activation.ActivatedProcessId})"));
            // Bringing a running app forward takes the place of a launch, so no launch line is
            // logged.
            Assert.DoesNotContain(TestEnvironment.LogSince(logLength), line => line.Contains("Launched"));
        }
    }
}
