/*
 * Reminds a user who left the cart unpaid. The editor records in the shared settings when a cart
 * was abandoned; the reminder falls due the configured delay (in seconds) after that, and is shown
 * then if the configuration enables it, the user is still not premium, and this cart has not been
 * reminded of yet. Upgrade brings the last used product forward with its offer; both buttons close
 * the popup. Derived classes supply the popup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MSAppNS.AppMode;
using MSAppNS.Settings;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using Prism.Commands;
using QuareFen.Notifications;
using Timer = System.Timers.Timer;

namespace Quarefen.Notifications.PurchaseNotification
{
    public abstract class PurchaseNotificationServiceBase : CustomNotificationService, IDisposable
    {
        private readonly ISharedSettingsRepository settingsRepository;
        private readonly IAbandonedPurchaseConfigProvider abandonedPurchaseConfigProvider;
        private readonly IApplicationMode applicationMode;
        private readonly ModuleLauncher moduleLauncher;
        private readonly int purchaseNotificationDelay;
        private readonly DelegateCommand upgradeCommand;
        private readonly DelegateCommand closeCommand;
        private readonly Timer notificationTimer = new Timer { AutoReset = false };
        private IDisposable settingsSubscription;
        private PurchaseNotificationBase activeNotification;

        protected PurchaseNotificationServiceBase(ISharedSettingsRepository settingsRepository, IAbandonedPurchaseConfigProvider abandonedPurchaseConfigProvider,
            IGA4Analytics ga4Analytics, IApplicationMode applicationMode, IEnumerable<string> productNames, int purchaseNotificationDelay,
            double marginBottom, double marginRight)
            : base(marginBottom, marginRight)
        {
            this.settingsRepository = settingsRepository;
            this.abandonedPurchaseConfigProvider = abandonedPurchaseConfigProvider;
            this.applicationMode = applicationMode;
            this.purchaseNotificationDelay = purchaseNotificationDelay;
            moduleLauncher = new ModuleLauncher(productNames, settingsRepository);
            upgradeCommand = new DelegateCommand(Upgrade);
            closeCommand = new DelegateCommand(() => HideNotification(activeNotification));
        }

        public void Start()
        {
            // The timer fires on a pool thread; the popup is a WPF control of the UI thread that
            // starts the service.
            var uiContext = SynchronizationContext.Current;
            notificationTimer.Elapsed += (sender, e) => uiContext.Post(_ => ShowIfDue(), null);
            settingsSubscription = settingsRepository.SubscribeForNotifications<IAbandonedPurchaseSettings>(_ => Schedule(), uiContext);
            Schedule();
        }

        public void Dispose()
        {
            settingsSubscription?.Dispose();
            notificationTimer.Dispose();
        }

        protected abstract PurchaseNotificationBase CreatePurchaseNotification();

        private void Schedule()
        {
            notificationTimer.Stop();
            IAbandonedPurchaseSettings settings = settingsRepository.Read<IAbandonedPurchaseSettings>();
            // No cart abandoned yet, or this one was already reminded of.
            if (settings.CartAbandonedUtc <= settings.NotificationShownUtc)
                return;

            TimeSpan due = settings.CartAbandonedUtc.AddSeconds(purchaseNotificationDelay) - DateTime.UtcNow;
            notificationTimer.Interval = Math.Max(1, due.TotalMilliseconds);
            notificationTimer.Start();
        }

        private void ShowIfDue()
        {
            if (!abandonedPurchaseConfigProvider.GetAbandonedPurchaseConfig().PurchaseNotificationEnabled || applicationMode.IsPremium)
                return;

            ShowReminder();
        }

        private void ShowReminder()
        {
            HideNotification(activeNotification);
            activeNotification = CreatePurchaseNotification();
            activeNotification.CloseCommand = closeCommand;
            activeNotification.UpgradeCommand = upgradeCommand;
            ShowNotification(activeNotification);
            settingsRepository.Write((IAbandonedPurchaseSettings settings) => settings.NotificationShownUtc = DateTime.UtcNow);
        }

        private void Upgrade()
        {
            moduleLauncher.LaunchLastUsedOrActivateRunning(ActivationProcessType.FreeHighOffer);
            HideNotification(activeNotification);
        }

        protected override void HideNotification(CustomNotification notification)
        {
            base.HideNotification(notification);
            if (notification == activeNotification)
                activeNotification = null;
        }
    }
}
