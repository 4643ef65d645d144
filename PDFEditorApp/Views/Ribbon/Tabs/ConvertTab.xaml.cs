/*
 * Ribbon tab whose visibility follows the subscription mode. The tab shows when an upgrade is
 * possible or PDF conversion is supported. Its OCR group shows only when OCR is available.
 * UpdateVisibility recomputes both from the current mode.
 */
using MSConnect = MSAppNS.MSConnect.MSConnect;
using PDFCommon.Utils;
using System.Windows;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class ConvertTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public ConvertTab() : base()
        {
            this.InitializeComponent();

            MSConnect.Instance.ApplicationMode.ModeChanged += OnApplicationModeChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.UpdateVisibility();
        }

        void OnApplicationModeChanged(object sender, MSAppNS.AppMode.ApplicationModeChangedEventArgs e)
        {
            // Only changes in these four flags trigger a refresh. InvokeAsync runs the refresh on
            // the tab's dispatcher, whichever thread raised the event.
            if (e.OldMode.IsFree != e.NewMode.IsFree || e.OldMode.CanUpgradeSubscription != e.NewMode.CanUpgradeSubscription || e.OldMode.IsPdfConvertSupported != e.NewMode.IsPdfConvertSupported || e.OldMode.IsUltimate != e.NewMode.IsUltimate)
                base.Dispatcher.InvokeAsync(this.UpdateVisibility);
        }

        private void UpdateVisibility()
        {
            // For example, CanUpgrade true with conversion unsupported still gives Visible; only
            // both false collapses the tab.
            this.Visibility = (MSConnect.Instance.ApplicationMode.CanUpgrade || MSConnect.Instance.ApplicationMode.IsPdfConvertSupported) ? Visibility.Visible : Visibility.Collapsed;

            this.OcrGroup.Visibility = OCRVisibleHelper.OCRAvailable ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
