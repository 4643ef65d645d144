/*
 * Decides when to show the trial-expired action notification and handles its buttons. It checks
 * once on Start and again on every application mode change, queued to the UI dispatcher. Showing
 * first hides any current notification, then wires the shared close and upgrade commands to the
 * new one and records a display for the current user. Upgrade launches or activates the suite
 * module and records the action, while close records a dismissal; both hide the notification.
 * Subclasses supply only the notification itself through CreateTrialExpiredNotification.
 */
using System;
using Quarefen.Notifications;
using QuareFen.MSConnect;
using Prism.Commands;
using System.Windows;
using System.Windows.Threading;
using MSAppNS.AppMode;
using MSAppNS.Settings;

namespace QuareFen.Notifications.TrialExpiredNotification
{
    public abstract class TrialExpiredNotificationServiceBase : CustomNotificationService
    {
        /// <summary>
        /// The notification currently on screen, or null; HideNotification clears it, so
        /// HideActiveNotification does nothing after a hide.
        /// </summary>
        private ActionNotification activeNotification;
        private readonly DelegateCommand upgradeCommand;
        private readonly DelegateCommand closeCommand;
        private readonly IApplicationMode applicationMode;
        private readonly ModuleLauncher moduleLauncher;
        private readonly TrialExpiredNotificationSettingsService notificationSettingsService;
        private readonly IUserProvider userProvider;
        private readonly TrialExpiredDialogSettingsService trialExpiredDialogSettingsService;

        public TrialExpiredNotificationServiceBase(IApplicationMode applicationMode, ModuleLauncher moduleLauncher,
            TrialExpiredNotificationSettingsService notificationSettingsService, IUserProvider userProvider,
            TrialExpiredDialogSettingsService trialExpiredDialogSettingsService)
            : base(28d, 44d)
        {
            this.applicationMode = applicationMode;
            this.moduleLauncher = moduleLauncher;
            this.notificationSettingsService = notificationSettingsService;
            this.userProvider = userProvider;
            this.trialExpiredDialogSettingsService = trialExpiredDialogSettingsService;
            // Both commands are created once and reused by every notification this service shows.
            upgradeCommand = new DelegateCommand(Upgrade);
            closeCommand = new DelegateCommand(CloseNotification);
        }

        public void Start()
        {
            if (ShouldShowTrialExpiredNotification())
            {
                ShowTrialExpiredNotification();
            }

            // Subscribing after the first check means each later mode change triggers a fresh
            // check.
            applicationMode.ModeChanged += ApplicationMode_ModeChanged;
        }

        private void ApplicationMode_ModeChanged(object? sender, ApplicationModeChangedEventArgs e)
        {
            // The check and any show or hide are queued onto the application dispatcher, because
            // notifications are WPF objects bound to the UI thread.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new Action(() =>
            {
                // Becoming premium hides an open notification; other modes that no longer qualify
                // leave it on screen.
                if (ShouldShowTrialExpiredNotification())
                {
                    ShowTrialExpiredNotification();
                }
                else if (applicationMode.IsPremium)
                {
                    HideActiveNotification();
                }
            }));
        }

        private void ShowTrialExpiredNotification()
        {
            // Hiding first keeps at most one trial-expired notification on screen.
            HideActiveNotification();
            activeNotification = CreateTrialExpiredNotification();
            activeNotification.CloseCommand = closeCommand;
            activeNotification.UpgradeCommand = upgradeCommand;
            ShowNotification(activeNotification);
            // Recording after showing raises the count and stamps the UTC time, which
            // ShouldShowTrialExpiredNotification reads on the next check.
            notificationSettingsService.SaveDisplayed(userProvider.UserId);
        }

        protected override void HideNotification(CustomNotification notification)
        {
            base.HideNotification(notification);
            activeNotification = null;
        }

        private void HideActiveNotification()
        {
            if (activeNotification != null)
            {
                HideNotification(activeNotification);
            }
        }

        private bool ShouldShowTrialExpiredNotification()
        {
            // Nothing is shown unless the mode is an expired trial without card, and never once
            // the trial-expired dialog has been shown to this user.
            if (!applicationMode.IsTrialWithoutCardExpiredSubscription || IsTrialWithoutCardExpiredDialogDisplayed())
            {
                return false;
            }

            TrialExpiredNotificationData notificationData = notificationSettingsService.GetNotificationData(userProvider.UserId);

            // A user without a stored record gets a fresh record with zero displays, so the first
            // qualifying check always shows the notification.
            if (notificationData.DisplayCount == 0)
            {
                return true;
            }

            // Example: shown yesterday and not dismissed, it stays hidden. Dismissed after one
            // display, it shows once more on a later UTC day and the count becomes 2. After that,
            // dismissed with two displays, it never shows again.
            if (IsTrialExpiredNotificationDisplayedToday(notificationData) ||
                IsTrialExpiredNotificationDisplayedButNotDismissed(notificationData) ||
                IsTrialExpiredNotificationDismissedAndDisplayedTwice(notificationData))
            {
                return false;
            }

            return true;
        }

        private bool IsTrialWithoutCardExpiredDialogDisplayed()
        {
            return trialExpiredDialogSettingsService.GetDialogDataForUser(userProvider.UserId).IsDialogDisplayed();
        }

        private bool IsTrialExpiredNotificationDisplayedToday(TrialExpiredNotificationData notificationData)
        {
            // Compares calendar dates in UTC, so "today" follows UTC midnight, not local midnight.
            return notificationData.LastDisplay.Date == System.DateTime.UtcNow.Date;
        }

        private bool IsTrialExpiredNotificationDisplayedButNotDismissed(TrialExpiredNotificationData notificationData)
        {
            // A stored display time means the notification was shown; without a dismissal it
            // counts as still pending and is not shown again.
            return !notificationData.Dismissed && notificationData.LastDisplay != System.DateTime.MinValue;
        }

        private bool IsTrialExpiredNotificationDismissedAndDisplayedTwice(TrialExpiredNotificationData notificationData)
        {
            // True when the notification was dismissed and has been shown two or more times.
            return notificationData.Dismissed && !(notificationData.DisplayCount < 2);
        }

        private void Upgrade()
        {
            // The module is launched before the notification is hidden and the action recorded,
            // using the expired-trial-without-card activation type so it opens in that mode.
            moduleLauncher.LaunchLastUsedOrActivateRunning(ActivationProcessType.ExpiredTrialWithoutCreditCard);
            HideNotification(activeNotification);
            notificationSettingsService.SaveExecuted(userProvider.UserId);
        }

        private void CloseNotification()
        {
            // Closing counts as a dismissal, which allows one more display on a later day if the
            // notification was shown only once.
            notificationSettingsService.SaveDismissed(userProvider.UserId);
            HideNotification(activeNotification);
        }

        /// <summary>
        /// Subclasses build the notification, and this base sets its close and upgrade commands
        /// afterwards, so commands set inside are overwritten.
        /// </summary>
        protected abstract ActionNotification CreateTrialExpiredNotification();
    }
}
