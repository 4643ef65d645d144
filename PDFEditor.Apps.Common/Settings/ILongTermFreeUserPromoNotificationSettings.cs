/*
 * The notifier's own record of its long-term-free-user promo (the application repository).
 */
namespace PDFEditor.Apps.Common.Settings
{
    public interface ILongTermFreeUserPromoNotificationSettings
    {
        /// <summary>
        /// When the promo notification was last shown, UTC.
        /// </summary>
        DateTime LastDisplayed { get; set; }
    }
}
