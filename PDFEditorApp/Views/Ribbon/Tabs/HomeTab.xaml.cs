/*
 * Home ribbon tab whose only dynamic part is the OCR group. The group is shown only when OCR is
 * available, and it is rechecked when the free, upgrade or ultimate flags of the subscription mode
 * change.
 */
using MSConnect = MSAppNS.MSConnect.MSConnect;
using PDFCommon;
using PDFCommon.Utils;
using System.Windows;
using PDFEditorApp.Controls;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class HomeTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public HomeTab() : base()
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
            // The OCR check reads OCRVisibleHelper rather than these flags, so any of these
            // changes only triggers a recheck. InvokeAsync runs the recheck on the tab's
            // dispatcher thread.
            if (e.OldMode.IsFree != e.NewMode.IsFree || e.OldMode.CanUpgradeSubscription != e.NewMode.CanUpgradeSubscription || e.OldMode.IsUltimate != e.NewMode.IsUltimate)
                base.Dispatcher.InvokeAsync(this.UpdateVisibility);
        }

        private void UpdateVisibility()
        {
            this.OcrGroup.Visibility = OCRVisibleHelper.OCRAvailable ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
