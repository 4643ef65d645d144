/*
 * Shows the promotions the connection has received as Windows toasts, each once: a promotion not
 * shown before becomes a toast through PromotionNotificationFactory, and its id is recorded in the
 * shared settings, so later starts skip it. A click on the toast's Dismiss only closes it; a click
 * on its action or body opens the promotion's address through the launcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MSAppNS.Promotions;
using MSAppNS.Settings;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using Quarefen.Notifications.Notifications;
using Quarefen.Notifications.Notifications.Activator;
using Windows.System;

namespace Quarefen.Notifications.Promotions
{
    public class PromotionsManager
    {
        private const string ToastArgumentsPrefix = "ToastArgs:";

        private readonly PromotionNotificationFactory notificationFactory;
        private readonly ISharedSettingsRepository settingsRepository;

        public PromotionsManager(string balloonIconPath, IEnumerable<string> productApps, ISharedSettingsRepository settingsRepository, IGA4Analytics ga4Analytics)
        {
            notificationFactory = new PromotionNotificationFactory(balloonIconPath);
            this.settingsRepository = settingsRepository;
        }

        public void Start()
        {
            foreach (Promotion promotion in MSAppNS.MSConnect.MSConnect.Instance.GetPromotions())
            {
                bool isNew = false;
                settingsRepository.ReadWriteAtomic((IPromotionToastSettings settings) =>
                {
                    string[] shownIds = (settings.ShownPromotionIds ?? string.Empty).Split('\n', StringSplitOptions.RemoveEmptyEntries);
                    isNew = !shownIds.Contains(promotion.Id);
                    if (isNew)
                        settings.ShownPromotionIds = string.Join("\n", shownIds.Append(promotion.Id));
                });

                if (isNew)
                {
                    var notification = notificationFactory.CreateNotification(promotion);
                    notification.Activated += OnActivated;
                    notification.Show();
                }
            }
        }

        private static async void OnActivated(object sender, NotificationActivatedArgs e)
        {
            string argument = e.InvokedArgs.StartsWith(ToastArgumentsPrefix) ? e.InvokedArgs.Substring(ToastArgumentsPrefix.Length) : string.Empty;
            if (argument != "Dismiss" && Uri.TryCreate(argument, UriKind.Absolute, out var address))
                await Launcher.LaunchUriAsync(address);
        }
    }
}
