/*
 * The Store ids the notifier's purchase check counts: the subscriptions and the one-off product it
 * is given. The one-off's in-app id is the editor's, which sells it; the notifier sells nothing and
 * has none.
 */
using System.Collections.Generic;
using MSAppNS.WindowsStore.InApps;

namespace PdfExtra.Notifier.WindowsStore
{
    internal class PdfExtraStoreInAppIds : IUwpInAppIdsProvider
    {
        public PdfExtraStoreInAppIds(IEnumerable<string> supportedInAppIds, string oneOffStoreProductId)
        {
            SupportedInAppIds = supportedInAppIds;
            OneOffStoreProductId = oneOffStoreProductId;
        }

        public string OneOffStoreProductId { get; }

        public string OneOffInAppId => null;

        public IEnumerable<string> SupportedInAppIds { get; }
    }
}
