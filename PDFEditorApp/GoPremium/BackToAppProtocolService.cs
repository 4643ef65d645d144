/*
 * Builds a protocol URI from a fixed scheme, the activate-module action and a fixed module name,
 * and adds the ID of the running process to it.
 */
using QuareFen.Windows.Protocols;
using MSAppNS.MSConnect.Upgrade;
using System.Diagnostics;

namespace PDFEditorApp.GoPremium
{
    internal class BackToAppProtocolService : IBackToAppProtocolService
    {
        public string GetProtocolUri()
        {
            var processId = Process.GetCurrentProcess().Id;

            return new ProtocolUriBuilder("galletra-protocol", "activate-module", false)
                    .SetModule("GalleTra")
                    .SetProcessId(processId)
                    .Build();
        }
    }
}
