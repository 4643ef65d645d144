/*
 * No-op install configuration: it produces no data and reports that no configuration exists, so
 * nothing is prepared or stored.
 */
using QuareFen.Data;
using QuareFen.Configuration.Installer;

namespace QuareFen.Services.Configuration
{
    public class NullInstallConfigurationManager : IInstallConfigurationManager
    {
        public InstallConfigurationData? CreateConfigurationData()
        {
            return null;
        }

        public bool Exists()
        {
            return false;
        }
    }
}
