/*
 * Shows custom notifications, each in a borderless, topmost window that takes no focus and stays
 * in the bottom-right corner of the screen's work area, the given margins from its bottom and
 * right edges. Hiding closes that window; hiding a notification not shown does nothing.
 */
using System.Windows;
using System.Windows.Media;

namespace Quarefen.Notifications
{
    public class CustomNotificationService
    {
        private readonly double marginBottom;
        private readonly double marginRight;

        public CustomNotificationService(double marginBottom, double marginRight)
        {
            this.marginBottom = marginBottom;
            this.marginRight = marginRight;
        }

        protected void ShowNotification(CustomNotification notification)
        {
            var window = new Window
            {
                Content = notification,
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.Manual,
            };

            // The window is placed again whenever its content changes its size.
            window.SizeChanged += (sender, e) =>
            {
                Rect workArea = SystemParameters.WorkArea;
                window.Left = workArea.Right - window.ActualWidth - marginRight;
                window.Top = workArea.Bottom - window.ActualHeight - marginBottom;
            };

            window.Show();
        }

        protected virtual void HideNotification(CustomNotification notification)
        {
            // The window a notification is shown in is its logical parent.
            if (notification?.Parent is Window window)
            {
                window.Content = null;
                window.Close();
            }
        }
    }
}
