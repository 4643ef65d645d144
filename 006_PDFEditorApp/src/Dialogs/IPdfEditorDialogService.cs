/*
 * The editor's own dialogs, beside the framework dialogs its dialog service shows.
 */
using System.Windows;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.WindowsStore.GoPremium;
using MSAppNS.DialogServices;

namespace PDFEditorApp.Dialogs
{
    public interface IPdfEditorDialogService
    {
        void ShowToolsDialog(ToolsDialogParameters parameters, Action<IDialogResult> callback);

        void ShowCreateFileFromClipboardProgressDialog(IDialogParameters parameters, Action<IDialogResult> callback);

        void ShowCreateFileFromScannerProgressDialog(CreateFileFromImageParameters parameters, Action<IDialogResult> callback);

        void ShowSuccessWithMandatoryLogInDialog(string source);

        void ShowMandatoryPaymentDialog(PaymentDialogParameters parameters, Action<IDialogResult> callback, WindowStartupLocation startupLocation);

        Task ShowFallbackPaymentDialog(GA4UserFlowData userFlowData);

        Task ShowPricelist2026Dialog(string clickedBy, GA4UserFlowData userFlowData);

        Task ShowFaceliftedPlansDialog(string clickedBy, GA4UserFlowData userFlowData);

        Task ShowPlansDialog(string clickedBy, GA4UserFlowData userFlowData);

        Task ShowUpgradePremiumToUltimateDialog(string clickedBy, GA4UserFlowData userFlowData);

        Task ShowPDFWpfSubscriptionExpiredDialog();

        void ShowUwpSubscriptionExpiredDialog();

        void ShowWelcomeDialog();

        void ShowRateUsDialog(RateUsParameters parameters);

        void ShowDefaultAppDialog(DefaultAppDialogParameters parameters);

        void ShowSelectFormFieldsDialog(SelectFormFieldsDialogParameters parameters, Action<IDialogResult> callback);

        void ShowUwpGoPremiumDialog(UwpPdfExtraGoPremiumParameters parameters);

        void ShowUwpPdfExtraTipOfTheDayDialog(UwpTipOfTheDayDialogParameters parameters);
    }
}
