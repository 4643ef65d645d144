/*
 * The display counters of the long-term-free-user promo (the shared repository), which the promo
 * state's caps read: the last display, views on that day, days shown in that month and in all.
 */
namespace PDFEditor.Apps.Common.Settings
{
    public interface ILongTermFreeUserPromoSettings
    {
        DateTime LastDisplayed { get; set; }

        int ViewsToday { get; set; }

        int DaysShownCurrentMonth { get; set; }

        int TotalDaysShown { get; set; }
    }
}
