/*
 * Code-behind for the main ribbon view; its only work is to load the XAML over the
 * PDFExtraFluentRibbon base.
 */
using PDFEditor.Apps.Common;
using PDFEditorApp.Controls;
using PDFEditorApp.ViewModels;

using System.Windows;
using System.Windows.Controls;

namespace PDFEditorApp.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for PDFExtraFluentRibbonView.xaml
    /// </summary>
    public partial class PDFExtraFluentRibbonView : PDFExtraFluentRibbon
    {
        public PDFExtraFluentRibbonView() : base()
        {
            // This builds the element tree declared in the XAML, which adds no children of its
            // own. Anything that reads named elements must come after this call, since they are
            // not created before it.
            this.InitializeComponent();
        }
    }
}
