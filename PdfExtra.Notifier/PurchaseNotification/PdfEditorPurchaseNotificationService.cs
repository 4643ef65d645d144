/*
 * Purchase notification service for this product that passes every argument unchanged to its base
 * and only chooses which notification control the base creates.
 */
using Quarefen.Notifications.PurchaseNotification;
using OfficeSuite.Settings;
using System.Collections.Generic;
using MSAppNS.TagManager.Providers.PurchaseNotification;
using MSAppNS.Utils.Analytics;
using MSAppNS.AppMode;

namespace PdfExtra.Notifier.PurchaseNotification
{
    public class PdfEditorPurchaseNotificationService : PurchaseNotificationServiceBase
    {
        /// <summary>
        /// App passes no margins, so 16 bottom and 20 right apply.
        /// </summary>
        public PdfEditorPurchaseNotificationService(
            ISharedSettingsRepository settingsRepository,
            IAbandonedPurchaseConfigProvider abandonedPurchaseConfigProvider,
            IGA4Analytics ga4Analytics,
            IApplicationMode applicationMode,
            IEnumerable<string> productNames,
            int purchaseNotificationDelay,
            double marginBottom = 16,
            double marginRight = 20)
            : base(settingsRepository,
                  abandonedPurchaseConfigProvider,
                  ga4Analytics,
                  applicationMode,
                  productNames,
                  purchaseNotificationDelay,
                  marginBottom,
                  marginRight)
        {
        }

        /// <summary>
        /// Each call returns a new PdfEditorPurchaseNotification, so every purchase notification
        /// shown gets this product's style.
        /// </summary>
        protected override PurchaseNotificationBase CreatePurchaseNotification()
        {
            return new PdfEditorPurchaseNotification();
        }
    }
}
