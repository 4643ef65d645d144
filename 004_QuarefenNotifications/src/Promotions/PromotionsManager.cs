/*
 * Shows the promotions the connection has received as Windows toasts, each once: a promotion not
 * shown before becomes a toast through PromotionNotificationFactory, and its id is recorded in the
 * shared settings, so later starts skip it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MSAppNS.Promotions;
using MSAppNS.Settings;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using Quarefen.Notifications.Notifications;

namespace Quarefen.Notifications.Promotions
{
    public class PromotionsManager
    {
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
                    notificationFactory.CreateNotification(promotion).Show();
            }
        }
    }
}
