/*
 * Places a search box over this ribbon tab as an adorner each time the tab loads, using a data
 * template from application resources; OnSelected is overridden to do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using PDFCommon.Utils;

namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    /// <summary>
    /// Interaction logic for SearchForToolsTab.xaml
    /// </summary>
    public partial class SearchForToolsTab : Controls.PDFExtraFluentRibbonTabItem
    {
        public SearchForToolsTab()
        {
            InitializeComponent();

            Loaded += (s, e) => { AddSearchControl(); };
        }

        public override void OnSelected()
        {
        }
        
        private void AddSearchControl()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            // Without an adorner decorator above the tab there is no layer, and the search box is
            // not added.
            if (layer == null)
            {
                return;
            }

            // The as-cast gives null if the resource is missing or not a DataTemplate, leaving the
            // content control without a template.
            DataTemplate adornerTemplate = System.Windows.Application.Current.Resources["SearchForToolsAdornerTemplate"] as DataTemplate;
            SearchForToolsAdorner adorner = new SearchForToolsAdorner(
                this,
                new ContentControl { ContentTemplate = adornerTemplate });
            layer.Add(adorner);
        }
    }
}
