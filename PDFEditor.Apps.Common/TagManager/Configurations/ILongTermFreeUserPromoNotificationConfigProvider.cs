/*
 * Serves the configuration of the long-term-free-user promo notification; Changed is raised when
 * the tag manager's values change.
 */
namespace PDFEditor.Apps.Common.TagManager.Configurations
{
    public interface ILongTermFreeUserPromoNotificationConfigProvider
    {
        event EventHandler Changed;

        LongTermFreeUserPromoNotificationConfiguration GetLongTermFreeUserPromoNotificationConfig();
    }
}
