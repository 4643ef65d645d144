/*
 * The win-back promo's state and the promo availability the banners, post-load actions and
 * upgrader read. The state names are written as text into the tag manager's data layer.
 */
using PDFEditor.Apps.Common.Utils;

namespace PDFEditorApp.InApps
{
    public enum WinbackState
    {
        /// <summary>
        /// No win-back promo: none configured, or no subscription it applies to.
        /// </summary>
        noPromo,

        /// <summary>
        /// The subscription has not expired yet.
        /// </summary>
        before,

        /// <summary>
        /// Expired less than the free-trial threshold ago.
        /// </summary>
        free,

        /// <summary>
        /// Expired longer ago than the free-trial threshold.
        /// </summary>
        after,
    }

    public interface IPromoAvailability
    {
        event EventHandler<WinbackState> WinBackStateChanged;

        event EventHandler<LongTermFreeUserPromoState> LongTermFreeUserPromoStateChanged;

        bool WinBackBanderolAvailable { get; }

        DateTime WinBackExpirationDateTime { get; }

        WinbackState WinbackState { get; }

        LongTermFreeUserPromoState LongTermFreeUserPromoState { get; }
    }
}
