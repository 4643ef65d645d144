/*
 * Prepares install configuration for the main product by reading the product name and registry
 * path from the app configuration and passing them to the base class's per-product logic. Any
 * failure while building the data is logged and sent to telemetry instead of thrown, so
 * ServiceHost goes on to start its services.
 */
using Windows.ApplicationModel;

using QuareFen.Configuration.Installer;
using QuareFen.Core.Configuration;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Data;
using QuareFen.Telemetry;

namespace QuareFen.Services.Configuration
{
    internal class PackageInstallConfigurationManager : InstallConfigurationManagerBase, IInstallConfigurationManager
    {
        private readonly ILogger logger;
        private readonly ITelemetry telemetry;
        private readonly IReadOnlyConfiguration configuration;

        public PackageInstallConfigurationManager(ILogger logger, ITelemetry telemetry, IInstallConfigurationDataSourceFactory installConfigurationDataSourceFactory,
            IInstallConfigurationNonTransientDataStoreFactory installConfigurationNonTransientDataStoreFactory, IFileInstallConfigurationDataStore globalInstallConfigurationDataStore, IReadOnlyConfiguration configuration)
            : base(logger, installConfigurationDataSourceFactory, installConfigurationNonTransientDataStoreFactory, globalInstallConfigurationDataStore)
        {
            this.logger = logger;
            this.telemetry = telemetry;
            this.configuration = configuration;
        }

        public override InstallConfigurationData CreateConfigurationData()
        {
            Package package = Package.Current;
            InstallConfigurationData? configurationData = null;

            logger.LogInfo($"InstallConfigurationManager: Reading InstallConfigurationData for main package...");
            try
            {
                // Both keys are read with the null-forgiving operator, so a missing key passes
                // null to CreateConfigurationDataForProduct rather than failing here.
                configurationData = CreateConfigurationDataForProduct(configuration[ProductSettingsConfigKeys.ProductNameKeyName]!, configuration[ProductSettingsConfigKeys.RegistryPath]!);
            }
            catch (Exception ex)
            {
                logger.LogError(ex);
                telemetry.SendException(ex, false);
            }

            // Returns null when the base call threw; callers get no other signal of the failure.
            return configurationData;
        }

        public override bool Exists()
        {
            // Existence is checked by the registry path key alone, not by the product name.
            return Exists(configuration[ProductSettingsConfigKeys.RegistryPath]!);
        }
    }
}
