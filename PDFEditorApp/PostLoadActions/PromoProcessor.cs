/*
 * Decides at start which promo banner to show: the win-back banner while the win-back promo
 * offers one, otherwise the long-term free user banner while that promo runs. No promo dialog is
 * shown from here.
 */
using MSAppNS.Banderols.UI;
using MSAppNS.MSConnect.Upgrade;
using PDFEditor.Apps.Common.Utils;
using PDFEditorApp.Banderols.ExtendLicenseBanderol;
using PDFEditorApp.Banderols.LongTermFreeUserBanderol;
using PDFEditorApp.InApps;

namespace PDFEditorApp.PostLoadActions
{
    public class PromoResult
    {
        public PromoResult(BanderolViewModel banderol, bool dialogShowed)
        {
            Banderol = banderol;
            DialogShowed = dialogShowed;
        }

        /// <summary>
        /// The banner to show, or null.
        /// </summary>
        public BanderolViewModel Banderol { get; }

        public bool DialogShowed { get; }
    }

    public class PromoProcessor
    {
        private readonly IPromoAvailability promoAvailability;
        private readonly IUpgrader upgrader;

        public PromoProcessor(IPromoAvailability promoAvailability, IUpgrader upgrader)
        {
            this.promoAvailability = promoAvailability;
            this.upgrader = upgrader;
        }

        public PromoResult ProcessPromos()
        {
            if (promoAvailability.WinbackState != WinbackState.noPromo && promoAvailability.WinBackBanderolAvailable)
            {
                return new PromoResult(new PdfExtraExtendLicenseBanderolViewModel(promoAvailability.WinbackState,
                    promoAvailability.WinBackExpirationDateTime, upgrader), false);
            }

            var longTermFreeUserState = promoAvailability.LongTermFreeUserPromoState;
            if (longTermFreeUserState != LongTermFreeUserPromoState.noPromo && longTermFreeUserState != LongTermFreeUserPromoState.unknown)
            {
                return new PromoResult(new LongTermFreeUserBanderolViewModel(longTermFreeUserState, upgrader), false);
            }

            return new PromoResult(null, false);
        }
    }
}
