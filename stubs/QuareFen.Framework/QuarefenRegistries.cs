/*
 * Stand-in for the maker's registry access (QuareFen.Windows.QuarefenRegistries) and deployment
 * detection: the product's registry values are kept as JSON in a file (by default
 * registry.json in the product's local data folder), read back by name; the first start's date is
 * written there.
 */
using System.Text.Json;
using QuareFen.Windows.Registries;

namespace QuareFen.Windows
{
    public interface IQuarefenRegistries
    {
        bool TryReadStartupDate(out DateTime startupDate);
    }

    public class QuarefenRegistries : IQuarefenRegistries, IActivationKeyProvider
    {
        private static readonly string DefaultValuesFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuareFen", "registry.json");

        private readonly string valuesFile;

        public QuarefenRegistries(string valuesFile = null)
        {
            this.valuesFile = valuesFile ?? DefaultValuesFile;
        }

        /// <summary>
        /// The values of the product's registry key, as the registry stand-in keeps them.
        /// </summary>
        public QuarefenRegistries(ProductRegistryPair pair) : this(RegistryKey.FileOf(pair.UserKey))
        {
        }

        /// <summary>
        /// The date the product first started, as UTC.
        /// </summary>
        public bool TryReadStartupDate(out DateTime startupDate) => TryRead("StartupDate", out startupDate);

        /// <summary>
        /// Records the date the product first started, as UTC.
        /// </summary>
        public void WriteStartupDate(DateTime startupDate)
        {
            var values = File.Exists(valuesFile) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(valuesFile)) : [];
            values["StartupDate"] = JsonSerializer.SerializeToElement(startupDate.ToUniversalTime());
            Directory.CreateDirectory(Path.GetDirectoryName(valuesFile)!);
            File.WriteAllText(valuesFile, JsonSerializer.Serialize(values));
        }

        public bool TryReadNoUpdates(out bool noUpdates) => TryRead("NoUpdates", out noUpdates);

        private bool TryRead<T>(string name, out T value)
        {
            value = default;
            if (!File.Exists(valuesFile))
                return false;

            var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(valuesFile));
            if (!values.TryGetValue(name, out var element))
                return false;

            value = element.Deserialize<T>();
            return true;
        }
    }

    public static class DeploymentTypeDetector
    {
        public static DeploymentType DeploymentType => new DeploymentContext().DeploymentType;
    }
}
