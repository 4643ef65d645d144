/*
 * Closing this progress dialog runs the view model's cancel command instead of the inherited Close
 * handling, so the scan is stopped rather than just the window.
 */
using MSAppNS.Controls.Dialogs;
using System.Windows.Input;

namespace PDFEditorApp.WIAScanners.Dialogs
{
    public class ScanningProgressDialog : IndeterminateProgressDialog
    {

        public ScanningProgressDialog()
        {            
            foreach (CommandBinding cb in CommandBindings)
            {
                if (cb.Command.Equals(ApplicationCommands.Close))
                {
                    CommandBindings.Remove(cb);
                    // The loop must stop right after Remove, because changing the collection while
                    // foreach is still walking it would break the enumerator.
                    break;
                }
            }

            var newBinding = new CommandBinding(ApplicationCommands.Close, CloseWindowCommand);
            CommandBindings.Add(newBinding);
        }

        private void CloseWindowCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var viewmodel = (DataContext as ScanningProgressViewModel);
            // If the DataContext is not a ScanningProgressViewModel, the Close command does
            // nothing.
            if (viewmodel != null)
            {
                viewmodel.CancelCommand.Execute(null);
            }
        }
    }
}
