/*
 * A custom notification for the long-term free-user promo. Its title, subtitle, image and
 * background come from LongTermFreeUserPromoDesignParameters built for the given promo state, and
 * its upgrade and close actions are commands supplied by the caller. The three properties declared
 * here are dependency properties with private setters, so the style can bind to them while only
 * the constructor assigns them.
 */
using System.Windows;
using System.Windows.Input;
using Quarefen.Notifications;
using PDFEditor.Apps.Common.Utils;

namespace PdfExtra.Notifier.LongTermFreeUserNotification
{
    internal class LongTermFreeUserPromoNotification : CustomNotification
    {
        public LongTermFreeUserPromoNotification(
            LongTermFreeUserPromoState promoState,
            ICommand upgradeCommand,
            ICommand closeCommand)
        {
            var designParameters = new LongTermFreeUserPromoDesignParameters(promoState, false);

            // Title and Background are inherited members; only the other three are declared here.
            Title = designParameters.Title;
            SubTitle = designParameters.SubTitle;
            ImageSource = designParameters.ImageSource;
            Background = designParameters.Background;

            UpgradeCommand = upgradeCommand;
            CloseCommand = closeCommand;
            // FindResource throws when no resource has this key, so the application must define
            // this style before any promo is shown.
            Style = (Style)Application.Current.FindResource("LongTermFreeUserPromoNotificationStyle");
        }

        public ICommand UpgradeCommand
        {
            get { return (ICommand)GetValue(UpgradeCommandProperty); }
            private set { SetValue(UpgradeCommandProperty, value); }
        }
        public static readonly DependencyProperty UpgradeCommandProperty =
            DependencyProperty.Register(nameof(UpgradeCommand), typeof(ICommand), typeof(LongTermFreeUserPromoNotification));

        public string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            private set { SetValue(SubTitleProperty, value); }
        }
        public static readonly DependencyProperty SubTitleProperty =
            DependencyProperty.Register(nameof(SubTitle), typeof(string), typeof(LongTermFreeUserPromoNotification));

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            private set { SetValue(ImageSourceProperty, value); }
        }
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register(nameof(ImageSource), typeof(string), typeof(LongTermFreeUserPromoNotification));
    }
}
