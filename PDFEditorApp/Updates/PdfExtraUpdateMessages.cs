/*
 * Supplies the texts shown when no update is available: one general message and one each for the
 * day, hour and minute variants, all copied from the localized resources when the object is
 * created.
 */
using MSAppNS.AutoUpdate;
using Pdf.Localization.Resources;

namespace PDFEditorApp.Updates
{
    internal class PdfExtraUpdateMessages : IUpdateMessages
    {
        public string NoUpdateMessage { get; } = PdfStrings.NoUpdateMessage;
        public string NoUpdateMessageDays { get; } = PdfStrings.NoUpdateMessageDays;
        public string NoUpdateMessageHours { get; } = PdfStrings.NoUpdateMessageHours;
        public string NoUpdateMessageMinutes { get; } = PdfStrings.NoUpdateMessageMinutes;
    }
}
