/*
 * Provides an attached IsEnabled flag. When it is set to true on an element, the element
 * subscribes to SizeChanged on its nearest ScrollViewer ancestor and recomputes its own visibility
 * on every resize. The element is collapsed when the scroll viewer can scroll horizontally, or
 * when the web view inside the element is missing, document-ready, or has failed to navigate;
 * otherwise it is shown. A private attached property stores the unsubscribe closure for each
 * element, so every change of IsEnabled first removes the earlier subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using QuareFen.WebView;
using QuareFen.WebView.Behaviors;

namespace PDFEditorApp.Behaviors
{
    public class SetVisibilityToCollapsedWhenCut
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(SetVisibilityToCollapsedWhenCut),
                new PropertyMetadata(false, OnIsEnabledPropertyChanged));

        /// <summary>
        /// Holds the closure that detaches this element's handler from the exact ScrollViewer it
        /// was attached to.
        /// </summary>
        private static readonly DependencyProperty UnsubscribeActionProperty =
            DependencyProperty.RegisterAttached("UnsubscribeAction", typeof(Action), typeof(SetVisibilityToCollapsedWhenCut),
                new PropertyMetadata());

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        private static Action GetUnsubscribeAction(DependencyObject obj)
        {
            return (Action)obj.GetValue(UnsubscribeActionProperty);
        }

        private static void SetUnsubscribeAction(DependencyObject obj, Action value)
        {
            obj.SetValue(UnsubscribeActionProperty, value);
        }

        private static void OnIsEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
            {
                // Runs the earlier unsubscribe first, so setting IsEnabled to true repeatedly does
                // not stack handlers on the same scroll viewer.
                GetUnsubscribeAction(element)?.Invoke();

                var scrollViewer = element.FindParent<ScrollViewer>();
                // Nothing is subscribed when no ScrollViewer ancestor exists or the new value is
                // false. Visibility is not recomputed here either: it changes only on the next
                // resize, and keeps its last value otherwise.
                if (scrollViewer is not null && (bool)e.NewValue)
                {
                    SizeChangedEventHandler sizeChangedEventHandler =
                        (sender, a) =>
                        {
                            // The web view is looked up again on every resize, by part name and
                            // either of two control types, so a web view created later is still
                            // found.
                            var webView = (FrameworkElement)element.FindChild<WebView>("PART_WebView") ??
                                          element.FindChild<WebViewCompositionControl>("PART_WebView");
                            // A missing web view counts as DocumentReady, which collapses the
                            // element.
                            var webViewState = webView != null ? WebViewStateTracker.GetState(webView) : WebViewState.DocumentReady;
                            var hasNavigationError = webView == null || WebViewStateTracker.GetHasNavigationError(webView);
                            // Example: with ScrollableWidth 0 and state NavigationCompleted
                            // without a navigation error, the element is Visible. The same state
                            // with an error, or any ScrollableWidth above 0, makes it Collapsed.
                            element.Visibility =
                                sender is ScrollViewer { ScrollableWidth: > 0 } ||
                                webViewState is WebViewState.DocumentReady or WebViewState.NavigationError ||
                                (webViewState == WebViewState.NavigationCompleted && hasNavigationError)
                                    ? Visibility.Collapsed
                                    : Visibility.Visible;
                        };
                
                    scrollViewer.SizeChanged += sizeChangedEventHandler;

                    // Keeps the exact handler instance captured in the closure so that it, and no
                    // other handler, can be removed later.
                    SetUnsubscribeAction(element, () => scrollViewer.SizeChanged -= sizeChangedEventHandler);
                }
            }
        }
    }
}
