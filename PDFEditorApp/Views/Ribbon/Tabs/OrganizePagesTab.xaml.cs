/*
 * Ribbon tab tied to the window view model's IsOrganizePagesVisible flag. Picking the tab sets the
 * flag true. Once the tab is loaded, it listens to the ribbon and clears the flag when another tab
 * is picked, or when the ribbon is restored from minimized with another tab selected.
 */
using PDFEditorApp.Controls;
using PDFEditorApp.ViewModels;
using System.Windows;
using System.Windows.Controls;

using static Fluent.RibbonWindow;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class OrganizePagesTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public OrganizePagesTab() : base()
        {
            this.InitializeComponent();
            this.Loaded += OrganizePagesTab_Loaded;
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // The flag is set only when it is false, so it is not written again when already true.
            if (!((PdfExtraWindowViewModel)PDFCommon.PDFApplication.WindowViewModel).IsOrganizePagesVisible)
                ((PdfExtraWindowViewModel)PDFCommon.PDFApplication.WindowViewModel).IsOrganizePagesVisible = true;
        }

        private void OrganizePagesTab_Loaded(object sender, RoutedEventArgs e)
        {
            this.ribbonView.IsMinimizedChanged += RibbonView_IsMinimizedChanged;
            this.ribbonView.SelectedTabChanged += RibbonView_SelectedTabChanged;
        }

        private void RibbonView_SelectedTabChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection leaves the flag as it is; only a real other tab clears it.
            if (this.ribbonView.SelectedTabItem != null && this.ribbonView.SelectedTabItem != this)
                ((PdfExtraWindowViewModel)PDFCommon.PDFApplication.WindowViewModel).IsOrganizePagesVisible = false;
        }

        private void RibbonView_IsMinimizedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Minimizing the ribbon, or restoring it onto this tab, keeps the organize view.
            // Restoring it onto a different tab hides the view.
            if (!this.ribbonView.IsMinimized && this.ribbonView.SelectedTabItem != this)
                ((PdfExtraWindowViewModel)PDFCommon.PDFApplication.WindowViewModel).IsOrganizePagesVisible = false;
        }
    }
}
