/*
 * Code-behind for the upgrade-to-Ultimate window; construction only loads its XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows;
using MSAppNS;
using MSAppNS.DialogServices;
using MSAppNS.Controls;

namespace PDFEditorApp.Dialogs.MultiplePlans.UpgradePlan;

public partial class UpgradeToUltimateDialog : TileWindow, IDialogWindow
{
    public UpgradeToUltimateDialog() =>
        InitializeComponent();
}
