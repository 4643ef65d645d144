/*
 * Declares a banderol view model that adds nothing to its base, so its type can serve as a
 * distinct key in the banderol rank table.
 */
using MSAppNS.Banderols.UI;

namespace PDFEditorApp.Banderols.RedactBanderol
{
    public class RedactBanderolViewModel : BanderolViewModel
    {
    }
}
