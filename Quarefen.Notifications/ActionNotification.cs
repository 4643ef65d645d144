/*
 * A custom notification that also exposes an UpgradeCommand as a WPF dependency property, so a
 * style or template can bind its upgrade button to it. The default is null, so there is no command
 * until a caller sets one.
 */
using System.Windows;
using System.Windows.Input;
using Quarefen.Notifications;

namespace QuareFen.Notifications
{
    public class ActionNotification : CustomNotification
    {
        public ActionNotification()
            : base()
        {
        }

        public ActionNotification(Style style) : base(style)
        {
        }

        public ICommand UpgradeCommand
        {
            get { return (ICommand)GetValue(UpgradeCommandProperty); }
            set { SetValue(UpgradeCommandProperty, value); }
        }

        public static readonly DependencyProperty UpgradeCommandProperty =
            DependencyProperty.Register("UpgradeCommand", typeof(ICommand), typeof(ActionNotification), new PropertyMetadata(null));
    }
}
