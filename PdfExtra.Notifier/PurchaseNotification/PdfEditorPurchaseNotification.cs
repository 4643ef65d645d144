/*
 * A purchase notification whose look comes from the PurchaseNotificationStyle application
 * resource, applied only when that resource is a Style.
 */
using System.Windows;
using Quarefen.Notifications.PurchaseNotification;

namespace PdfExtra.Notifier.PurchaseNotification
{

    internal class PdfEditorPurchaseNotification : PurchaseNotificationBase
    {
        public PdfEditorPurchaseNotification()
        {
            if (Application.Current.FindResource("PurchaseNotificationStyle") is Style purchaseNotificationStyle)
            {
                this.Style = purchaseNotificationStyle;
            }
        }
    }
}
