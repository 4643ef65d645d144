/*
 * Immutable parameters for the default-app dialog: the source that triggered it and whether to
 * offer a do-not-show-again option.
 */
using MSAppNS.DialogServices;
using System;

namespace PDFEditorApp.Dialogs.Parameters
{
    public class DefaultAppDialogParameters : IDialogParameters
    {
        public DefaultAppDialogParameters(string triggeredBy, bool showDoNotShowAgainOption)
        {
            // A null trigger source fails here at construction rather than later, when the dialog
            // reads it.
            TriggeredBy = triggeredBy ?? throw new ArgumentNullException(nameof(triggeredBy));
            ShowDoNotShowAgainOption = showDoNotShowAgainOption;
        }

        public string TriggeredBy { get; }
        public bool ShowDoNotShowAgainOption { get; }
    }
}
