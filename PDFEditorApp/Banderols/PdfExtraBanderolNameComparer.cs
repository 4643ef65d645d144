/*
 * Adds three banderol view model types to the rank table shared with the base comparer, placing
 * them after whatever entries the base already holds.
 */
using MSAppNS.Banderols.UI.UpdateBanderol;
using PDFEditorApp.Banderols.LongTermFreeUserBanderol;
using PDFEditorApp.Banderols.RedactBanderol;
using PDFEditorApp.Banderols.ExtendLicenseBanderol;

namespace PDFEditorApp.Banderols
{
    public class PdfExtraBanderolNameComparer : BanderolNameComparer
    {
        static PdfExtraBanderolNameComparer()
        {
            // Ranks continue from the current count. If the base table holds 5 entries, the three
            // types below get 6, 7 and 8.
            int counter = banderolsOrder.Count;

            banderolsOrder.Add(typeof(LongTermFreeUserBanderolViewModel), ++counter);
            banderolsOrder.Add(typeof(PdfExtraExtendLicenseBanderolViewModel), ++counter);
            banderolsOrder.Add(typeof(RedactBanderolViewModel), ++counter);
        }
    }
}
