/*
 * Picks the payment dialog for a cart upgrade. A user who is not signed in while the app runs in
 * free mode gets the mandatory sign-in payment dialog, and every other user gets the base class
 * dialog.
 */
using System.Windows;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using MSAppNS.Windows;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.DialogServices.Results;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using PDFEditorApp.Dialogs;
using MSAppNS.Utils.Threading;

namespace PDFEditorApp.GoPremium
{
    public class PdfEditorCartUpgrade : CartUpgrade
    {
        private readonly PdfEditorDialogService dialogService;
        private readonly IMSConnectService msConnectService;
        private readonly IApplicationMode applicationMode;

        public PdfEditorCartUpgrade(PdfEditorDialogService dialogService, IMSConnectService msConnectService, IApplicationMode applicationMode, ILogger logger) : base(dialogService, logger)
        {
            this.dialogService = dialogService;
            this.msConnectService = msConnectService;
            this.applicationMode = applicationMode;
        }

        protected override void ShowPaymentDialog(CartParams cartParams, GA4UserFlowData userFlowData, WindowStartupLocation cartWindowStartupLocation)
        {
            // Both conditions must hold: a signed-in free user, or a signed-out user outside free
            // mode, takes the base path.
            if (!msConnectService.User.IsLogged && applicationMode.IsFree)
            {
                dialogService.ShowMandatoryPaymentDialog(new PaymentDialogParameters(cartParams, userFlowData), result =>
                {
                    // Only a PaymentDialogResult that reports an available fallback offer leads on
                    // to the fallback payment dialog; any other result ends the flow here.
                    if (result is PaymentDialogResult dialogResult
                        && dialogResult.FallbackOfferAvailable)
                    {
                        // The returned task is passed to Forget with the base class's logger
                        // rather than awaited, since the callback is not async.
                        dialogService.ShowFallbackPaymentDialog(userFlowData).Forget(logger);
                    }

                }, cartWindowStartupLocation);
            }
            else
            {
                base.ShowPaymentDialog(cartParams, userFlowData, cartWindowStartupLocation);
            }
        }
    }
}
