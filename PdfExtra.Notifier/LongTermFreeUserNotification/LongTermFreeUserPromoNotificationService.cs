/*
 * Decides when to show the long-term free-user promo and keeps at most one on screen.
 * CheckForNotification makes every decision. It runs on construction, when the shared LastClosed
 * setting changes, when the config changes while the timer is idle, and each time the one-shot
 * timer fires. It shows the promo when the config is enabled and LastClosed is set and at least
 * NotificationDelayDays old. The promo must also never have been shown, or have last been shown at
 * least NotificationFrequencyDays ago. It then rearms the timer for one frequency period, and
 * callbacks are posted to the UI dispatcher first.
 */
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.TagManager.Providers;
using OfficeSuite.Settings;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Quarefen.Notifications;
using PDFEditor.Apps.Common.TagManager.Configurations;
using PDFEditor.Apps.Common.Utils;
using MSAppNS.InstanceRunner;
using PDFEditor.Apps.Common.Settings;
using PDFCommon.Settings;
using QuareFen.Modules;
using QuareFen.Localization.Resources;
using Timer = System.Timers.Timer;

namespace PdfExtra.Notifier.LongTermFreeUserNotification
{
    internal class LongTermFreeUserPromoNotificationService : CustomNotificationService, IDisposable
    {
        private readonly LongTermFreeUserPromoStateProvider longTermFreeUserPromoStateProvider;
        private readonly ILongTermFreeUserPromoNotificationConfigProvider configProvider;
        private readonly ISharedSettingsRepository settingsRepository;
        private readonly IApplicationSettingsRepository applicationSettingsRepository;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly DelegateCommand upgradeCommand;
        private readonly DelegateCommand closeCommand;
        /// <summary>
        /// One-shot (AutoReset false): after firing it stays stopped until CheckForNotification or
        /// CloseNotification starts it again.
        /// </summary>
        private readonly Timer notificationTimer;
        private readonly IDisposable settingsSubscription;
        /// <summary>
        /// Non-null only while a promo is on screen; ShowNotification checks it so repeated checks
        /// never stack a second one.
        /// </summary>
        private LongTermFreeUserPromoNotification? activeNotification;

        public LongTermFreeUserPromoNotificationService(
            LongTermFreeUserPromoStateProvider longTermFreeUserPromoStateProvider,
            ILongTermFreeUserPromoNotificationConfigProvider configProvider,
            ISharedSettingsRepository settingsRepository,
            IApplicationSettingsRepository applicationSettingsRepository,
            IDateTimeProvider dateTimeProvider,
            double marginBottom = 32,
            double marginRight = 20) : base(marginBottom, marginRight)
        {
            this.longTermFreeUserPromoStateProvider = longTermFreeUserPromoStateProvider;
            this.configProvider = configProvider;
            this.settingsRepository = settingsRepository;
            this.applicationSettingsRepository = applicationSettingsRepository;
            this.dateTimeProvider = dateTimeProvider;

            upgradeCommand = new DelegateCommand(Upgrade);
            closeCommand = new DelegateCommand(CloseNotification);

            notificationTimer = new Timer() { AutoReset = false };
            notificationTimer.Elapsed += OnNotificationTimerElapsed;
            settingsSubscription = settingsRepository.SubscribeForNotifications<IPdfExtraCommonSettings>(OnSettingsChanged);
            configProvider.Changed += OnConfigChanged;

            CheckForNotification();
        }

        public void Dispose()
        {
            configProvider.Changed -= OnConfigChanged;
            settingsSubscription?.Dispose();
            notificationTimer.Stop();
            notificationTimer.Elapsed -= OnNotificationTimerElapsed;
            notificationTimer.Dispose();
        }

        protected override void HideNotification(CustomNotification notification)
        {
            notificationTimer.Stop();
            base.HideNotification(notification);
            activeNotification = null;
        }

        private void CheckForNotification()
        {
            // Stopped first so any earlier countdown is dropped; if the promo is not due, the
            // timer stays stopped until a settings or config change calls this again.
            notificationTimer.Stop();
            if (this.ShouldShowNotification(out double checkAgainAfter))
            {
                var promoState = longTermFreeUserPromoStateProvider.GetState(settingsRepository.Read<ILongTermFreeUserPromoSettings>());
                if (promoState != LongTermFreeUserPromoState.noPromo)
                {
                    ShowNotification(promoState);
                }

                // A timer takes at most int.MaxValue ms (about 24 days).
                notificationTimer.Interval = Math.Min(checkAgainAfter, int.MaxValue);
                notificationTimer.Start();
            }
        }

        private bool ShouldShowNotification(out double checkAgainAfter)
        {
            var now = dateTimeProvider.UtcNow;
            var config = configProvider.GetLongTermFreeUserPromoNotificationConfig();
            var lastClosed = settingsRepository.Read<IPdfExtraCommonSettings>().LastClosed;
            var lastDisplayed = applicationSettingsRepository.Read<ILongTermFreeUserPromoNotificationSettings>().LastDisplayed;

            // Example: with delay 7, frequency 3, LastClosed 10 days ago and LastDisplayed 4 days
            // ago, every test passes; a default LastClosed fails whatever the other values are.
            if (config.IsEnabled
                && lastClosed != default
                && lastClosed.AddDays(config.NotificationDelayDays) <= now
                && (lastDisplayed == default || lastDisplayed.AddDays(config.NotificationFrequencyDays) <= now))
            {
                // Example: a frequency of 3 days gives 3 × 86,400,000 = 259,200,000 ms; 30 days
                // gives 2,592,000,000 ms, which CheckForNotification caps at int.MaxValue.
                checkAgainAfter = TimeSpan.FromDays(config.NotificationFrequencyDays).TotalMilliseconds;
                return true;
            }

            checkAgainAfter = 0;
            return false;
        }

        private void Upgrade()
        {
            try
            {
                Runner.OpenModule(Modules.PDFExtra);
            }
            catch
            {
            }
            finally
            {
                // Runs whether OpenModule succeeds or throws; the timer is not restarted here, so
                // the next check waits for a settings or config change.
                HideNotification(activeNotification!);
            }
        }

        private void CloseNotification()
        {
            HideNotification(activeNotification!);
            // HideNotification stopped the timer; restarting it counts the last Interval again
            // from the moment of closing.
            notificationTimer.Start();
        }

        private void ShowNotification(LongTermFreeUserPromoState promoState)
        {
            if (activeNotification == null)
            {
                activeNotification = new LongTermFreeUserPromoNotification(promoState, upgradeCommand, closeCommand);
                base.ShowNotification(activeNotification);

                // Records the display time that ShouldShowNotification later reads as
                // LastDisplayed, and lets the state provider update the shared promo settings in
                // one atomic read-write.
                applicationSettingsRepository.Write((ILongTermFreeUserPromoNotificationSettings settings) => settings.LastDisplayed = DateTime.UtcNow);
                settingsRepository.ReadWriteAtomic((ILongTermFreeUserPromoSettings settings) => LongTermFreeUserPromoStateProvider.RegisterDisplay(settings));
            }
        }

        private void OnSettingsChanged(IEnumerable<string> propertiesChanged)
        {
            if (propertiesChanged.Contains(nameof(IPdfExtraCommonSettings.LastClosed)))
            {
                // Only a change to LastClosed triggers a check, and it is posted to the UI
                // dispatcher as the timer callback is.
                Application.Current.Dispatcher.InvokeAsync(CheckForNotification);
            }
        }

        private void OnConfigChanged(object? sender, EventArgs e)
        {
            // Disabling stops the timer outright; enabling runs a check only when no countdown is
            // pending, so an existing schedule is kept.
            if (!configProvider.GetLongTermFreeUserPromoNotificationConfig().IsEnabled)
            {
                notificationTimer.Stop();
            }
            else if (!notificationTimer.Enabled)
            {
                CheckForNotification();
            }
        }

        private void OnNotificationTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the check that builds WPF objects is
            // moved to the UI dispatcher.
            Application.Current.Dispatcher.InvokeAsync(CheckForNotification);
        }
    }
}
