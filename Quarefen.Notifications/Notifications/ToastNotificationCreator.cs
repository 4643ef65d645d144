/*
 * Builds a Windows toast from a ToastNotificationDetails. The title, optional body text, optional
 * image and optional circular logo go into a generic binding, the tap arguments become the launch
 * string, and each action becomes a button. The builder's content is rendered to an XML string,
 * loaded into a Windows XML document and passed to the ToastNotification constructor, which is the
 * form the Windows notification API accepts.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Toolkit.Uwp.Notifications;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace Quarefen.Notifications.Notifications
{
    internal class ToastNotificationCreator
    {
        public ToastNotification Create(ToastNotificationDetails toastDetails)
        {
            var visual = CreateToastVisual(toastDetails.Title, toastDetails.Content, toastDetails.Image, toastDetails.Logo);

            var content = new ToastContent()
            {
                Visual = visual,
                Launch = toastDetails.NotificationTapArgs,
            };

            // Actions are attached only when there is at least one, so a toast without actions
            // carries no actions element at all.
            if (toastDetails.ToastActions != null && toastDetails.ToastActions.Any())
            {
                var toastActions = CreateToastActions(toastDetails.ToastActions);
                content.Actions = toastActions;
            }

            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(content.GetContent());
            return new ToastNotification(xmlDocument);
        }
        private ToastVisual CreateToastVisual(string title, string content,
            string image, string logo)
        {
            var toastBindingGeneric = CreateToastBindingGeneric(title, content, image, logo);
            return new ToastVisual()
            {
                BindingGeneric = toastBindingGeneric,
            };
        }

        private ToastBindingGeneric CreateToastBindingGeneric(string title, string content = null,
            string image = null, string logo = null)
        {
            var toastBindingGeneric = new ToastBindingGeneric();
            // The title is always added first, even when blank, so it stays the first text line;
            // the body follows only if it has visible characters.
            toastBindingGeneric.Children.Add(new AdaptiveText()
            {
                Text = title,
            });

            if (!string.IsNullOrWhiteSpace(content))
            {
                toastBindingGeneric.Children.Add(new AdaptiveText()
                {
                    Text = content,
                });
            }

            // The image shows inline with its margin removed, while the logo below replaces the
            // app icon and is cropped to a circle.
            if (!string.IsNullOrWhiteSpace(image))
            {
                toastBindingGeneric.Children.Add(new AdaptiveImage()
                {
                    Source = image,
                    HintRemoveMargin = true
                });
            }

            if (!string.IsNullOrWhiteSpace(logo))
            {
                toastBindingGeneric.AppLogoOverride = new ToastGenericAppLogo()
                {
                    Source = logo,
                    HintCrop = ToastGenericAppLogoCrop.Circle,
                };
            }

            return toastBindingGeneric;
        }

        private ToastActionsCustom CreateToastActions(IEnumerable<ToastAction> toastActions)
        {
            var toastActionsCustom = new ToastActionsCustom();

            // This repeats the caller's check, so a null or empty list yields an empty custom
            // actions object instead of throwing.
            if (toastActions != null && toastActions.Any())
            {
                foreach (var toastAction in toastActions)
                {
                    // Buttons keep the input order, so the first action given appears first.
                    var toastBtn = new ToastButton(toastAction.Content, toastAction.Arguments)
                    {
                        ActivationType = toastAction.ActivationType
                    };

                    toastActionsCustom.Buttons.Add(toastBtn);
                }
            }

            return toastActionsCustom;
        }
    }
}
