/*
 * Code-behind for the 2026 pricelist window; its constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using MSAppNS.DialogServices;
using MSAppNS;

namespace PDFEditorApp.Dialogs.MultiplePlans;

public partial class Pricelist2026Dialog : TileWindow, IDialogWindow
{
    public Pricelist2026Dialog()
    {
        InitializeComponent();
    }
}
