/*
 * The win-back banner: tells when the subscription expires or expired and offers to extend it
 * through the upgrader.
 */
using System.Windows.Input;
using MSAppNS.Banderols.UI;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using PDFEditorApp.InApps;
using Prism.Commands;

namespace PDFEditorApp.Banderols.ExtendLicenseBanderol
{
    public class PdfExtraExtendLicenseBanderolViewModel : BanderolViewModel
    {
        public PdfExtraExtendLicenseBanderolViewModel(WinbackState state, DateTime expirationDateTime, IUpgrader upgrader)
        {
            // State and expiration date are fixed at construction, so a changed state needs a new
            // banner view model.
            State = state;
            ExpirationDateTime = expirationDateTime;
            // The lambda captures the upgrader and calls it only when the command runs; the
            // analytics flow is named "winback_" followed by the state's string form, so each
            // winback state reports under its own flow name.
            ExtendCommand = new DelegateCommand(() => upgrader.ShowPremiumOffers(false, "ExtendLicenseBanderol",
                new GA4UserFlowData("winback_" + state, TriggeredBySource.Default)));
        }

        public WinbackState State { get; }

        public DateTime ExpirationDateTime { get; }

        public ICommand ExtendCommand { get; }
    }
}
