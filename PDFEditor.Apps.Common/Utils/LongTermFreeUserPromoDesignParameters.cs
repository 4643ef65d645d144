/*
 * Picks the title, subtitle, image key and background gradient for a promo state, using a dialog
 * or non-dialog variant chosen by isDialog. The oldest and older states each have their own set;
 * every other state, including old and noPromo, falls through to the last set.
 */
using Pdf.Localization.Resources;
using System.Windows.Media;

namespace PDFEditor.Apps.Common.Utils
{
    public class LongTermFreeUserPromoDesignParameters
    {
        public LongTermFreeUserPromoDesignParameters(LongTermFreeUserPromoState state, bool isDialog = false)
        {
            if (state == LongTermFreeUserPromoState.oldest)
            {
                Title = isDialog ? PdfStrings.LongTermFreeUsersPromoTitle3Dialog : PdfStrings.LongTermFreeUsersPromoTitle3;
                // Only the non-dialog subtitle is formatted, with 50 filling its placeholder; the
                // dialog subtitle is used as stored.
                SubTitle = isDialog ? PdfStrings.LongTermFreeUsersPromoSubTitle3Dialog : string.Format(PdfStrings.LongTermFreeUsersPromoSubTitle3, 50);
                ImageSource = isDialog ? "ImagePromoLongTermFreeUsersImage3" : "IllustrationLongTermFreeUsers3";
                // ColorConverter.ConvertFromString returns object, hence the casts; an angle of 0
                // runs the gradient horizontally from the first colour to the second.
                Background = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#FDDBDB"), (Color)ColorConverter.ConvertFromString("#FFF4E2"), 0);
            }
            else if (state == LongTermFreeUserPromoState.older)
            {
                Title = isDialog ? PdfStrings.LongTermFreeUsersPromoTitle2Dialog : PdfStrings.LongTermFreeUsersPromoTitle2;
                SubTitle = isDialog ? PdfStrings.LongTermFreeUsersPromoSubTitle2Dialog : string.Format(PdfStrings.LongTermFreeUsersPromoSubTitle2, 50);
                ImageSource = isDialog ? "ImagePromoLongTermFreeUsersImage2" : "IllustrationLongTermFreeUsers2";
                Background = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#F1F0FF"), (Color)ColorConverter.ConvertFromString("#FFF3E1"), 0);
            }
            else
            {
                // In this branch the title, not the subtitle, is formatted with 30, in both the
                // dialog and non-dialog variants.
                Title = string.Format(isDialog ? PdfStrings.LongTermFreeUsersPromoTitle1Dialog : PdfStrings.LongTermFreeUsersPromoTitle1, 30);
                SubTitle = isDialog ? PdfStrings.LongTermFreeUsersPromoSubTitle1Dialog : PdfStrings.LongTermFreeUsersPromoSubTitle1;
                ImageSource = isDialog ? "ImagePromoLongTermFreeUsersImage1" : "IllustrationLongTermFreeUsers1";
                Background = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#DCF2FF"), (Color)ColorConverter.ConvertFromString("#F1F0FF"), 0);
            }
        }

        public string Title { get; }

        public string SubTitle { get; }

        public string ImageSource { get; }

        public Brush Background { get; }
    }
}
