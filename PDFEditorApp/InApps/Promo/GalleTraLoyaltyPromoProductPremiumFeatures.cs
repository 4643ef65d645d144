/*
 * Returns a fixed set of three feature codes as the premium features of a loyalty promo product,
 * building a new array on every read.
 */
using MSAppNS.Controls.Dialogs.GalleTraPromo;
using System.Collections.Generic;

namespace PDFEditorApp.InApps.Promo
{
    internal class GalleTraLoyaltyPromoProductPremiumFeatures : ILoyaltyPromoProductPremiumFeatures
    {
        public IEnumerable<string> PremiumFeatures
        {
            get
            {
                return new[]
                {
                    "OSP-W-DOCS",
                    "OSP-W-SLIDES",
                    "OSP-W-SHEETS",
                };
            }
        }
    }
}
