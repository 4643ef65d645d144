/*
 * Stand-in for the maker's web view control (QuareFen.WebView): a WebView2 browser that reports
 * when it is ready and shown, passes the page's messages on as button clicks (in their JSON form,
 * a string or an object), and records its state for the behaviours that watch it; and the
 * visual-tree helpers its callers use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Web.WebView2.Wpf;
using QuareFen.WebView.Behaviors;

namespace QuareFen.WebView
{
    public enum WebViewState
    {
        None,
        Initialized,
        NavigationCompleted,
        DocumentReady,
        NavigationError,
    }

    public class WebViewEventArgs(string message) : EventArgs
    {
        public string Message { get; } = message;
    }

    public class WebView : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(Uri), typeof(WebView), new PropertyMetadata(null, (d, e) => ((WebView)d).browser.Source = (Uri)e.NewValue));

        private readonly WebView2 browser = new();

        public WebView()
        {
            Content = browser;
            browser.CoreWebView2InitializationCompleted += (_, e) =>
            {
                WebViewStateTracker.SetState(this, e.IsSuccess ? WebViewState.Initialized : WebViewState.NavigationError);
                if (e.IsSuccess)
                    WebViewInitialized?.Invoke(this, EventArgs.Empty);
            };
            browser.NavigationCompleted += (_, e) =>
            {
                WebViewStateTracker.SetHasNavigationError(this, !e.IsSuccess);
                WebViewStateTracker.SetState(this, e.IsSuccess ? WebViewState.DocumentReady : WebViewState.NavigationCompleted);
                if (e.IsSuccess)
                    WebViewShown?.Invoke(this, EventArgs.Empty);
            };
            browser.WebMessageReceived += (_, e) => WebViewButtonClicked?.Invoke(this, new WebViewEventArgs(e.WebMessageAsJson));
        }

        public event EventHandler WebViewInitialized;

        public event EventHandler WebViewShown;

        public event EventHandler<WebViewEventArgs> WebViewButtonClicked;

        public Uri Source
        {
            get => (Uri)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public void DestroyBrowser() => browser.Dispose();
    }

    /// <summary>
    /// The web view drawn through composition; here the same browser.
    /// </summary>
    public class WebViewCompositionControl : WebView
    {
    }

    public static class VisualTreeExtensions
    {
        public static T FindParent<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                    return found;
            }

            return null;
        }

        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject => element.FindParent<T>();

        /// <summary>
        /// The first descendant of the type with the given name, searched depth first.
        /// </summary>
        public static T FindChild<T>(this DependencyObject element, string name) where T : FrameworkElement
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T found && found.Name == name)
                    return found;

                if (child.FindChild<T>(name) is { } deeper)
                    return deeper;
            }

            return null;
        }

        public static void RemoveChild(this Panel panel, UIElement child) => panel.Children.Remove(child);
    }
}

namespace QuareFen.WebView.Behaviors
{
    /// <summary>
    /// What a web view last reported, kept on the element for those who watch it.
    /// </summary>
    public static class WebViewStateTracker
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.RegisterAttached("State", typeof(WebViewState), typeof(WebViewStateTracker), new PropertyMetadata(WebViewState.None));

        public static readonly DependencyProperty HasNavigationErrorProperty =
            DependencyProperty.RegisterAttached("HasNavigationError", typeof(bool), typeof(WebViewStateTracker), new PropertyMetadata(false));

        public static WebViewState GetState(DependencyObject element) => (WebViewState)element.GetValue(StateProperty);

        public static void SetState(DependencyObject element, WebViewState value) => element.SetValue(StateProperty, value);

        public static bool GetHasNavigationError(DependencyObject element) => (bool)element.GetValue(HasNavigationErrorProperty);

        public static void SetHasNavigationError(DependencyObject element, bool value) => element.SetValue(HasNavigationErrorProperty, value);
    }
}
