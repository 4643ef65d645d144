/*
 * The title and text of a notification, and the address its action opens.
 */
namespace Quarefen.Notifications.Notifications
{
    public class NotificationDetails
    {
        public NotificationDetails(string title, string content)
        {
            Title = title;
            Content = content;
        }

        public string Title { get; }
        public string Content { get; }
        public string ActionUrl { get; set; }
    }
}
