/*
 * A tip of the day that shows in a dialog of its own instead of the common tip dialog.
 */
using MSAppNS.Controls.Dialogs.TipOfTheDay;

namespace PDFEditorApp.Dialogs.TipOfTheDay
{
    public abstract class CustomDialogTipOfTheDayViewModel : TipOfTheDayViewModel
    {
        protected CustomDialogTipOfTheDayViewModel(string id) : base(id)
        {
        }

        public abstract void ShowDialog();
    }
}
