/*
 * Keeps the notifier's tag manager container in a folder of its own under the product's data
 * folder.
 */
using System.IO;
using MSAppNS;
using OfficeSuite.TagManager.MsTagManager.Fetch;

namespace Quarefen.Notifications.TagManager
{
    public class NotificationsTagManagerSettingsStorage : ITagManagerSettingsStorage
    {
        public string TagManagerDirectory => Path.Combine(PathConstants.ApplicationDataDirectory, "Notifier", "TagManager");
    }
}
