/*
 * Lets tips that carry their own dialog show themselves within the WPF tip-of-the-day action. The
 * constructor only forwards to the base action. ShowTipOfTheDayDialog lets a
 * CustomDialogTipOfTheDayViewModel open its own dialog and sends every other tip to the base,
 * along with trialPeriod.
 */
using PDFEditorApp.Dialogs.TipOfTheDay;

using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.Controls.Dialogs.TipOfTheDay;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;

namespace PDFEditorApp.PostLoadActions
{
    public class WpfPdfEditorTipOfTheDayAction : MSAppNS.PostLoadActions.WpfTipOfTheDayAction
    {
        public WpfPdfEditorTipOfTheDayAction(IInApps inAppsProvider, ICheckoutService checkoutService, MSAppNS.AppMode.IApplicationMode applicationMode, MSAppNS.DialogServices.IDialogsService dialogsService)
            : base(inAppsProvider, checkoutService, applicationMode, dialogsService)
        {
        }

        protected override void ShowTipOfTheDayDialog(TipOfTheDayViewModel tipOfTheDay, int trialPeriod)
        {
            // The pattern match both checks the type and binds the variable. The early return
            // stops the base dialog from also opening for a custom tip. trialPeriod is ignored on
            // this path.
            if (tipOfTheDay is CustomDialogTipOfTheDayViewModel pdfExtraTipOfTheDay)
            {
                pdfExtraTipOfTheDay.ShowDialog();
                return;
            }

            base.ShowTipOfTheDayDialog(tipOfTheDay, trialPeriod);
        }
    }
}
