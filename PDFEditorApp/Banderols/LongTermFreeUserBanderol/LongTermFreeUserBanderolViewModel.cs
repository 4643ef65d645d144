/*
 * Backs the long-term free user promo banner. It builds the design parameters from the promo state
 * and exposes a command that opens the premium offers through the upgrader.
 */
using MSAppNS.Banderols.UI;
using System.Windows.Input;
using Prism.Commands;
using MSAppNS.MSConnect.Upgrade;
using PDFEditor.Apps.Common.Utils;
using MSAppNS.Utils.Analytics;

namespace PDFEditorApp.Banderols.LongTermFreeUserBanderol
{
    internal class LongTermFreeUserBanderolViewModel : BanderolViewModel
    {
        public LongTermFreeUserBanderolViewModel(LongTermFreeUserPromoState state, IUpgrader upgrader)
        {
            DesignParameters = new LongTermFreeUserPromoDesignParameters(state);
            // The source name and analytics flow tag the upgrade offer shown from this banner.
            UpgradeCommand = new DelegateCommand(() => upgrader.ShowPremiumOffers(false, "LongTermFreeUserPromoBanderol", new GA4UserFlowData("ltf_offer", TriggeredBySource.Default)));
        }

        public LongTermFreeUserPromoDesignParameters DesignParameters { get; }
        /// <summary>
        /// Each run calls ShowPremiumOffers with the same fixed arguments captured in the
        /// constructor.
        /// </summary>
        public ICommand UpgradeCommand { get; }
    }
}
