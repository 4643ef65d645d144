/*
 * Parameters of the editor's own dialogs: the image sources of a new document, the rate-us
 * trigger, the tools list with its pin commands, the form fields to pick from, and the Store
 * tip of the day.
 */
using System.Windows.Input;
using MSAppNS.Controls.Dialogs.TipOfTheDay;
using PDFEditorApp.ViewModels;
using Prism.Events;
using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs.Parameters
{
    public class CreateFileFromImageParameters : IDialogParameters
    {
        public CreateFileFromImageParameters(IEnumerable<string> sourceFiles, double horizontalDpi, double verticalDpi)
        {
            // ToList copies the files when the object is built, so later changes to the caller's
            // collection do not reach the dialog. A null sequence throws ArgumentNullException
            // here.
            SourceFiles = sourceFiles.ToList();
            // Both DPI values go unchanged to the main window's CreateFileFromImages through
            // ShowCreateFileFromScannerProgressDialog.
            HorizontalDpi = horizontalDpi;
            VerticalDpi = verticalDpi;
        }

        public IReadOnlyList<string> SourceFiles { get; }
        public double HorizontalDpi { get; }
        public double VerticalDpi { get; }
    }

    public class RateUsParameters : IDialogParameters
    {
        public RateUsParameters(string triggeredBy)
        {
            TriggeredBy = triggeredBy;
        }

        public string TriggeredBy { get; }
    }

    public class ToolsDialogParameters : IDialogParameters
    {
        /// <summary>
        /// Unlike the other parameter classes, features is stored as given and not copied, so the
        /// dialog and the caller share the same list.
        /// </summary>
        public ToolsDialogParameters(IList<FeatureItem> features, IEventAggregator messenger, ICommand pinFeatureCommand, ICommand unPinFeatureCommand)
        {
            Features = features;
            // ShowToolsDialog subscribes to ToolsDialogClosedEvent on this aggregator to close the
            // dialog.
            Messenger = messenger;
            PinFeatureCommand = pinFeatureCommand;
            UnPinFeatureCommand = unPinFeatureCommand;
        }

        public IList<FeatureItem> Features { get; }
        public IEventAggregator Messenger { get; }
        public ICommand PinFeatureCommand { get; }
        public ICommand UnPinFeatureCommand { get; }
    }

    public class SelectFormFieldsDialogParameters : IDialogParameters
    {
        public SelectFormFieldsDialogParameters(IEnumerable<string> availableFields, IEnumerable<string> selectedFields)
        {
            // Both lists are copied at construction. A null argument throws ArgumentNullException.
            AvailableFields = availableFields.ToList();
            SelectedFields = selectedFields.ToList();
        }

        public IReadOnlyList<string> AvailableFields { get; }
        public IReadOnlyList<string> SelectedFields { get; }
    }

    public class UwpTipOfTheDayDialogParameters : IDialogParameters
    {
        public UwpTipOfTheDayDialogParameters(TipOfTheDayViewModel tipOfTheDay)
        {
            // Reaches UwpTipOfTheDayViewModel through OnDialogOpened when
            // ShowUwpPdfExtraTipOfTheDayDialog opens the dialog.
            TipOfTheDay = tipOfTheDay;
        }

        public TipOfTheDayViewModel TipOfTheDay { get; }
    }
}
