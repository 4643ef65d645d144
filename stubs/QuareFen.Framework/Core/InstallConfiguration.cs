/*
 * Stand-in for the maker's install configuration (QuareFen.Configuration.Installer, QuareFen.Data):
 * the configuration data made for a product is kept in a file store, which also answers whether
 * it exists.
 */
using System.Text.Json;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Data;

namespace QuareFen.Data
{
    public sealed record InstallConfigurationData(string ProductName, string RegistryPath);
}

namespace QuareFen.Configuration.Installer
{
    public interface IInstallConfigurationManager
    {
        InstallConfigurationData? CreateConfigurationData();
    }

    /// <summary>
    /// The values the installer recorded for the product, by name.
    /// </summary>
    public interface IInstallDataRegistries
    {
        bool TryReadInstallData(string name, out string value);
    }

    public interface IInstallConfigurationDataSourceFactory
    {
    }

    public interface IInstallConfigurationNonTransientDataStoreFactory
    {
    }

    public class InstallConfigurationDataSourceFactory : IInstallConfigurationDataSourceFactory
    {
    }

    public class InstallConfigurationNonTransientDataStoreFactory : IInstallConfigurationNonTransientDataStoreFactory
    {
    }

    public interface IFileInstallConfigurationDataStore
    {
        void Write(InstallConfigurationData data);

        bool Exists(string registryPath);
    }

    public class FileInstallConfigurationDataStore : IFileInstallConfigurationDataStore
    {
        private static string FileFor(string registryPath) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "InstallConfiguration", registryPath.Replace('\\', '_') + ".json");

        public void Write(InstallConfigurationData data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileFor(data.RegistryPath))!);
            File.WriteAllText(FileFor(data.RegistryPath), JsonSerializer.Serialize(data));
        }

        public bool Exists(string registryPath) => File.Exists(FileFor(registryPath));
    }

    public abstract class InstallConfigurationManagerBase(ILogger logger, IInstallConfigurationDataSourceFactory installConfigurationDataSourceFactory,
        IInstallConfigurationNonTransientDataStoreFactory installConfigurationNonTransientDataStoreFactory, IFileInstallConfigurationDataStore globalInstallConfigurationDataStore)
    {
        public abstract InstallConfigurationData CreateConfigurationData();

        public abstract bool Exists();

        protected InstallConfigurationData CreateConfigurationDataForProduct(string productName, string registryPath)
        {
            var data = new InstallConfigurationData(productName, registryPath);
            globalInstallConfigurationDataStore.Write(data);
            return data;
        }

        protected bool Exists(string registryPath) => globalInstallConfigurationDataStore.Exists(registryPath);
    }
}
