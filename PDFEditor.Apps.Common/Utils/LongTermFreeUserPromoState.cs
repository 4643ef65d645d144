/*
 * The long-term-free-user promo state. Its name is written as text into the tag manager's data
 * layer, and the numbers of old, older and oldest (1 to 3) are the promo numbers in click sources.
 */
namespace PDFEditor.Apps.Common.Utils
{
    public enum LongTermFreeUserPromoState
    {
        noPromo,
        old,
        older,
        oldest,

        /// <summary>
        /// Seeded into the data layer until the app reports the first state.
        /// </summary>
        unknown,
    }
}
