/*
 * Dialog window whose DataContext must be a ToolsDialogParameters; each tool's pin check box runs
 * that object's pin or unpin command with the click and the tool's own DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using MSAppNS.Commands;
using MSAppNS.DialogServices;
using PDFEditorApp.Dialogs.Parameters;

namespace PDFEditorApp.Views.FileMenu.Home
{
    public partial class ToolsDialog : MSAppNS.TileWindow, IDialogWindow
    {
        public ToolsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checking a tool's pin box pins the tool, clearing it unpins it.
        /// </summary>
        private void OnPinClick(object sender, RoutedEventArgs e)
        {
            var pin = (CheckBox)sender;
            var parameters = (ToolsDialogParameters)DataContext;
            // IsChecked is nullable, so an indeterminate box counts as cleared and unpins.
            var command = pin.IsChecked == true ? parameters.PinFeatureCommand : parameters.UnPinFeatureCommand;
            command.Execute(new EventToCommandArgs(e, pin.DataContext));
        }
    }
}
