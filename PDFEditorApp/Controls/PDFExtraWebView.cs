/*
 * Web card control built on WebView that reports its lifecycle to GA4 analytics and that the user
 * can close. The constructor resolves the analytics service from the service locator and
 * subscribes to the base control's initialized, shown and button-clicked events. Each show creates
 * a fresh tracking id, which later click and close reports reuse, and every report is tagged with
 * a Host_CartName string. The template's close button reports the close, destroys the browser,
 * then removes the control from its nearest Panel ancestor.
 */
using QuareFen.WebView;
using MSAppNS.Utils.Analytics;

using Microsoft.Web.WebView2.Core;

using CommonServiceLocator;

using System;
using PDFEditorApp.Utils;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace PDFEditorApp.Controls
{

    public class PDFExtraWebView : WebView
    {
        private readonly IGA4Analytics ga4Analytics;
        /// <summary>
        /// Guid.Empty until the first WebViewShown; a new id is generated on every show, so clicks
        /// and closes are tied to the latest showing.
        /// </summary>
        private Guid trackingId;
        private Button xButton;

        public static readonly DependencyProperty IsRemoveableProperty =
                  DependencyProperty.Register("IsRemoveable", typeof(bool), typeof(PDFExtraWebView), new PropertyMetadata(false));

        public static readonly DependencyProperty ExecuteActionCommandProperty =
                DependencyProperty.Register("ExecuteActionCommand", typeof(ICommand), typeof(PDFExtraWebView), new PropertyMetadata(null));

        public static readonly DependencyProperty CartNameProperty =
               DependencyProperty.Register("CartName", typeof(string), typeof(PDFExtraWebView), new PropertyMetadata(string.Empty));

        public TriggeredBySource Host { get; set; }

        public PDFExtraWebView()
        {
            // Uses the static locator, so it must be configured before this control is created,
            // including when created from XAML.
            ga4Analytics = ServiceLocator.Current.GetInstance<IGA4Analytics>();
            WebViewInitialized += PdfWebViewControl_WebViewInitialized;
            WebViewShown += PdfWebViewControl_WebViewShown;
            WebViewButtonClicked += PdfWebViewControl_WebViewButtonClicked;
        }

        public bool IsRemoveable
        {
            get => (bool)GetValue(IsRemoveableProperty);
            set => SetValue(IsRemoveableProperty, value);
        }

        public string CartName
        {
            get => (string)GetValue(CartNameProperty);
            set => SetValue(CartNameProperty, value);
        }

        public ICommand ExecuteActionCommand
        {
            get => (ICommand)GetValue(ExecuteActionCommandProperty);
            set => SetValue(ExecuteActionCommandProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain a Button named CloseWebViewButton; without it,
            // OnApplyTemplate throws and the card cannot be closed.
            xButton = GetTemplateChild("CloseWebViewButton") as Button;
            if (xButton is not null)
            {
                xButton.Click += XButton_Click;
            }
            else
            {
                throw new ArgumentNullException("CloseWebViewButton is missing");
            }
        }

        private void XButton_Click(object sender, RoutedEventArgs e)
        {
            // The close is tracked first, while Host, CartName and trackingId are still set; the
            // browser is then destroyed before the control is detached.
            TrackWebCardClosed();
            DestroyBrowser();
            RemoveControl();
        }

        private void RemoveControl()
        {
            // Removal happens only when a Panel ancestor exists; otherwise the destroyed control
            // stays where it is.
            Panel parent = this.ParentOfType<Panel>();
            if (parent is null)
                return;

            parent.RemoveChild(this);
        }

        private void PdfWebViewControl_WebViewInitialized(object sender, EventArgs e)
        {
            // Reports the installed WebView2 runtime version once initialization completes.
            string webView2RuntimeVersion = CoreWebView2Environment.GetAvailableBrowserVersionString();
            ga4Analytics.TrackWebView2RuntimeVersion(webView2RuntimeVersion);
        }

        private void PdfWebViewControl_WebViewShown(object sender, EventArgs e)
        {
            string triggeredBy = GetTriggeredBy();
            trackingId = Guid.NewGuid();
            ga4Analytics.TrackWebCardShown(triggeredBy, trackingId);
        }

        private void PdfWebViewControl_WebViewButtonClicked(object sender, QuareFen.WebView.WebViewEventArgs e)
        {
            // The command gets the web page's message and the host name; the click is tracked
            // after the command, so a command that throws skips tracking.
            ExecuteActionCommand?.Execute(new PDFExtraWebViewEventArgs(e.Message, Host.ToString()));
            string triggeredBy = GetTriggeredBy();
            ga4Analytics.TrackWebCardButtonClicked(triggeredBy, trackingId);
        }

        private void TrackWebCardClosed()
        {
            string triggeredBy = GetTriggeredBy();
            ga4Analytics.TrackWebCardClosed(triggeredBy, trackingId);
        }

        /// <summary>
        /// For example, CartName Promo yields the host's text followed by _Promo.
        /// </summary>
        private string GetTriggeredBy()
            => $"{Host}_{CartName}";
    }
}
