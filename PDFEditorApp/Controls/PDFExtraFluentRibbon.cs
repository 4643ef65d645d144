/*
 * The editor's ribbon and its tab bases. The ribbon keeps its selected tab and the window model's
 * SelectedTabId in step and tells the newly selected tab that it was picked; a lazy tab builds its
 * XAML content only the first time it is needed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using PDFEditorApp.Views.Ribbon.Tabs;

namespace PDFEditorApp.Controls
{
    public class PDFExtraFluentRibbon : Fluent.Ribbon
    {
        public static readonly DependencyProperty SelectedTabIdProperty =
            DependencyProperty.Register(nameof(SelectedTabId), typeof(PdfExtraTab), typeof(PDFExtraFluentRibbon),
                new FrameworkPropertyMetadata(PdfExtraTab.Home, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((PDFExtraFluentRibbon)d).SelectTab((PdfExtraTab)e.NewValue)));

        public PDFExtraFluentRibbon()
        {
            SelectedTabChanged += OnSelectedTabChanged;
        }

        public PdfExtraTab SelectedTabId
        {
            get => (PdfExtraTab)GetValue(SelectedTabIdProperty);
            set => SetValue(SelectedTabIdProperty, value);
        }

        private void SelectTab(PdfExtraTab tabId)
        {
            var tab = Items.OfType<PDFExtraFluentRibbonTabItem>().FirstOrDefault(t => t.TabId == tabId);
            if (tab != null && !ReferenceEquals(SelectedItem, tab))
                SelectedItem = tab;
        }

        private void OnSelectedTabChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedTabItem is PDFExtraFluentRibbonTabItem tab)
            {
                SelectedTabId = tab.TabId;
                tab.OnSelected();
            }
        }
    }

    public class PDFExtraFluentRibbonTabItem : Fluent.RibbonTabItem
    {
        /// <summary>
        /// The ribbon that holds this tab, known once the tab is loaded.
        /// </summary>
        protected PDFExtraFluentRibbon ribbonView;

        public PDFExtraFluentRibbonTabItem()
        {
            Loaded += (_, _) => ribbonView = ItemsControl.ItemsControlFromItemContainer(this) as PDFExtraFluentRibbon;
        }

        public PdfExtraTab TabId { get; set; }

        /// <summary>
        /// Runs each time the user picks this tab.
        /// </summary>
        public virtual void OnSelected()
        {
        }
    }

    public class LazyPDFExtraFluentRibbonTabItem : PDFExtraFluentRibbonTabItem
    {
        private bool initialized;

        public LazyPDFExtraFluentRibbonTabItem()
        {
            Loaded += (_, _) =>
            {
                if (IsSelected)
                    EnsureInitialized();
            };
        }

        /// <summary>
        /// A tab builds its content when it is selected, whether picked or chosen by the window model.
        /// </summary>
        public override void OnSelected() => EnsureInitialized();

        /// <summary>
        /// Loads the tab's XAML content once.
        /// </summary>
        public void EnsureInitialized()
        {
            if (initialized)
                return;

            initialized = true;
            (this as IComponentConnector)?.InitializeComponent();
        }
    }
}
