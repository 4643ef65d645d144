/*
 * Serves the long-term-free-user promo configuration from the tag manager.
 */
namespace PDFEditor.Apps.Common.TagManager.Configurations
{
    public interface ILongTermFreeUserPromoConfigProvider
    {
        LongTermFreeUserPromoConfiguration GetLongTermFreeUserPromoConfig();
    }
}
