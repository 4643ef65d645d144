/*
 * Ribbon view whose constructor only builds its markup-defined content; it adds no logic to the
 * base ribbon.
 */
using PDFEditorApp.Controls;
namespace PDFEditorApp.Views.NewRibbon
{
    /// <summary>
    /// Interaction logic for PDFExtraFluentRibbonView.xaml
    /// </summary>
    public partial class PDFExtraFluentRibbonView : PDFExtraFluentRibbon
    {
        public PDFExtraFluentRibbonView()
        {
            InitializeComponent();
        }
    }
}
