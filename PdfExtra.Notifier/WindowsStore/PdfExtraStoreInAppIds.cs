/*
 * The Store ids the notifier's purchase check counts: the subscriptions and the one-off product it
 * is given.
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

        public IEnumerable<string> SupportedInAppIds { get; }
    }
}
