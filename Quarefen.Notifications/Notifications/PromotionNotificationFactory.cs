/*
 * Turns a promotion into a toast description. The title and body come from the promotion payload,
 * and the image path is built from the local toast image folder plus the promotion id. A localized
 * dismiss button is always added. When the payload has action text, an action button and tap
 * arguments are added too, both carrying the payload's action URL. Every button and tap argument
 * gets the same fixed prefix, so the activation handler can tell these arguments apart from others
 * and read the rest as either the dismiss marker or the URL. The result is wrapped in the suite's
 * toast notification type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Toolkit.Uwp.Notifications;

namespace Quarefen.Notifications.Notifications
{
    internal class PromotionNotificationFactory
    {
        private readonly string balloonIconPath;

        public PromotionNotificationFactory(string balloonIconPath)
        {
            this.balloonIconPath = balloonIconPath;
        }

        internal Notification CreateNotification(MSAppNS.Promotions.Promotion promotion)
        {
            if (promotion is null)
            {
                throw new ArgumentNullException(nameof(promotion));
            }

            return new OfficeSuiteToastNotification(TransformToToastNotificationDetails(promotion));
        }

        private NotificationDetails TransformToNotificationDetails(MSAppNS.Promotions.Promotion promotion)
        {
            return new NotificationDetails(promotion.Payload.NotificationTitle, promotion.Payload.NotificationContent)
            {
                ActionUrl = promotion.Payload?.ActionUrl,
            };
        }

        private ToastNotificationDetails TransformToToastNotificationDetails(MSAppNS.Promotions.Promotion promotion)
        {
            // The image is a file named exactly after the promotion id inside the toast image
            // folder; for an id "p1" Path.Combine gives the folder plus "p1", with no extension
            // added.
            var toastDetails = new ToastNotificationDetails(promotion.Payload.NotificationTitle, promotion.Payload.NotificationContent)
            {
                 Image = Path.Combine(MSAppNS.PathConstants.ToastImageLocalDirectory, promotion.Id),
            };

            // Dismiss is added first, so it is always the first button; the action button, if any,
            // follows it.
            var dismissAction = GetDismissAction();
            var toastActions = new List<ToastAction>()
            {
                dismissAction,
            };

            // Without action text there is neither an action button nor tap arguments, and only
            // the dismiss button remains.
            if (promotion.Payload.ActionText != null)
            {
                var actionArgs = PrefixToastNotificationArguments(promotion.Payload.ActionUrl);
                var toastAction = new ToastAction(promotion.Payload.ActionText, actionArgs)
                {
                    ActivationType = ToastActivationType.Foreground
                };

                toastActions.Add(toastAction);

                // The same prefixed URL is used for the button and for tapping the toast body, so
                // both lead to the same activation.
                var tapArgs = PrefixToastNotificationArguments(promotion.Payload.ActionUrl);
                toastDetails.NotificationTapArgs = tapArgs;
            }

            toastDetails.ToastActions = toastActions;

            return toastDetails;
        }

        private string PrefixToastNotificationArguments(string arguments)
        {
            // Example: "Dismiss" becomes "ToastArgs:Dismiss"; a null argument gives just the
            // prefix, because string.Format renders null as empty.
            return string.Format("{0}{1}", "ToastArgs:", arguments);
        }

        private ToastAction GetDismissAction()
        {
            var dismissButtonText = OfficeSuite.Localization.LocalizersRegistry.Localize("DismissToastButton");
            var dismissArgs = PrefixToastNotificationArguments("Dismiss");

            return new ToastAction(dismissButtonText, dismissArgs)
            {
                ActivationType = ToastActivationType.Foreground,
            };
        }
    }
}
