/*
 * Settings the PDF editor shares with the other apps of the suite (the shared repository).
 */
namespace PDFCommon.Settings
{
    public interface IPdfExtraCommonSettings
    {
        /// <summary>
        /// When the editor was last closed, UTC; the notifier's promo waits for it.
        /// </summary>
        DateTime LastClosed { get; set; }
    }
}
