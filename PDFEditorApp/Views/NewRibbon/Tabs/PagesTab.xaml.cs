/*
 * Keeps the window view model's IsOrganizePagesVisible flag tied to this ribbon tab: selecting the
 * tab sets it true, and the ribbon's tab-change and minimize events clear it when another tab is
 * in front. The ribbon handlers are attached in the Loaded handler, not the constructor, and
 * OnSelected calls EnsureInitialized before the base selection logic.
 */
namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for PagesTab.xaml
    /// </summary>
    public partial class PagesTab : Controls.LazyPDFExtraFluentRibbonTabItem
    {
        public PagesTab()
        {
            Loaded += OrganizePagesTab_Loaded;
        }

        public override void OnSelected()
        {
            EnsureInitialized();
            // After the base logic, the flag is raised on the application's window view model; the
            // cast throws InvalidCastException if that model is of another type.
            base.OnSelected();
            ((ViewModels.PdfExtraWindowViewModel)PDFCommon.PDFApplication.WindowViewModel)
                .IsOrganizePagesVisible = true;
        }

        /// <summary>
        /// Handlers are attached on every Loaded, each after its earlier attachment is removed,
        /// so a tab loaded more than once subscribes once.
        /// </summary>
        private void OrganizePagesTab_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ribbonView.IsMinimizedChanged -= RibbonView_IsMinimizedChanged;
            ribbonView.SelectedTabChanged -= RibbonView_SelectedTabChanged;
            ribbonView.IsMinimizedChanged += RibbonView_IsMinimizedChanged;
            ribbonView.SelectedTabChanged += RibbonView_SelectedTabChanged;
        }

        private void RibbonView_SelectedTabChanged(
            object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A null selection leaves the flag unchanged; only a different tab becoming selected
            // clears it.
            if (ribbonView.SelectedTabItem != null &&
                !ReferenceEquals(ribbonView.SelectedTabItem, this))
            {
                ((ViewModels.PdfExtraWindowViewModel)PDFCommon.PDFApplication.WindowViewModel)
                    .IsOrganizePagesVisible = false;
            }
        }

        private void RibbonView_IsMinimizedChanged(
            object sender,
            System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Clears the flag when the ribbon is expanded while this tab is not the selected one;
            // minimizing, or expanding with this tab selected, leaves it unchanged.
            if (!ribbonView.IsMinimized &&
                !ReferenceEquals(ribbonView.SelectedTabItem, this))
            {
                ((ViewModels.PdfExtraWindowViewModel)PDFCommon.PDFApplication.WindowViewModel)
                    .IsOrganizePagesVisible = false;
            }
        }
    }
}
