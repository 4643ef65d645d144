/*
 * Configuration keys for product settings, in the colon-separated section:key form used by .NET
 * configuration; PackageInstallConfigurationManager reads the name and registry path keys.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Services
{
    public static class ProductSettingsConfigKeys
    {
        public const string ProductNameKeyName = "Product:Name";
        public const string ProtocolHandlerKeyName = "Product:ProtocolHandler";        
        public const string ApplicationId = "Product:ApplicationId";
        public const string TelemetryHost = "Product:TelemetryHost";
        public const string RegistryPath = "Product:RegistryPath";
    }
}
