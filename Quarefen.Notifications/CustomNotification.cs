/*
 * Base of the notifier's popups: a control that a CustomNotificationService shows, with a title
 * and a close command for its style's template to bind. A style handed to the constructor is
 * applied to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quarefen.Notifications
{
    public class CustomNotification : Control
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(CustomNotification), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.Register(nameof(CloseCommand), typeof(ICommand), typeof(CustomNotification), new PropertyMetadata(null));

        public CustomNotification()
        {
        }

        public CustomNotification(Style style)
        {
            Style = style;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ICommand CloseCommand
        {
            get { return (ICommand)GetValue(CloseCommandProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }
    }
}
