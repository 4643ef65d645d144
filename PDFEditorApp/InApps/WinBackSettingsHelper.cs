/*
 * How often the win-back banner and dialog were shown in the current subscription period, kept
 * in the editor's settings file with the expiration they count for.
 */
using PDFCommon.Utils;

namespace PDFEditorApp.InApps
{
    public record PdfExtraWinBackDisplaySettings(int DisplayCount, int DisplayDay, int DisplayCountPerDay);

    public static class WinBackSettingsHelper
    {
        /// <summary>
        /// What a period with nothing stored holds: nothing shown yet, so no display day.
        /// </summary>
        private static readonly PdfExtraWinBackDisplaySettings NotShown = new(0, int.MaxValue, 0);

        public static long ExpirationTime
        {
            get => SettingsHelper.Get(nameof(WinBackSettingsHelper) + nameof(ExpirationTime), 0L);
            set => SettingsHelper.Set(nameof(WinBackSettingsHelper) + nameof(ExpirationTime), value);
        }

        public static PdfExtraWinBackDisplaySettings BanderolSettings
        {
            get => SettingsHelper.Get<PdfExtraWinBackDisplaySettings>(nameof(WinBackSettingsHelper) + nameof(BanderolSettings), null) ?? NotShown;
            set => SettingsHelper.Set(nameof(WinBackSettingsHelper) + nameof(BanderolSettings), value);
        }

        public static PdfExtraWinBackDisplaySettings DialogSettings
        {
            get => SettingsHelper.Get<PdfExtraWinBackDisplaySettings>(nameof(WinBackSettingsHelper) + nameof(DialogSettings), null) ?? NotShown;
            set => SettingsHelper.Set(nameof(WinBackSettingsHelper) + nameof(DialogSettings), value);
        }
    }
}
