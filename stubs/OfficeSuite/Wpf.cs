/*
 * Stand-in for the maker's WPF control and window framework (QuareFen.Wpf.*): themes and their
 * settings, the web card control, the lazily built menu item, the screen-tip attached property,
 * visual tree helpers, and window events (a window's Shown, reported by its key).
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuareFen.Wpf.Controls.Themes;
using QuareFen.Wpf.Themes;

namespace QuareFen.Wpf.Controls.MenuItems
{
    /// <summary>
    /// A menu item whose content is built the first time it opens.
    /// </summary>
    public class LazyMenuItem : MenuItem
    {
    }
}

namespace QuareFen.Wpf.Controls.Behaviors
{
    /// <summary>
    /// The title of a control's screen tip, as an attached property; it shows as the tool tip.
    /// </summary>
    public static class FluentScreenTip
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(FluentScreenTip),
            new PropertyMetadata(null, (d, e) => (d as FrameworkElement)?.SetValue(FrameworkElement.ToolTipProperty, e.NewValue)));

        public static string GetTitle(DependencyObject element) => (string)element.GetValue(TitleProperty);

        public static void SetTitle(DependencyObject element, string value) => element.SetValue(TitleProperty, value);
    }
}

