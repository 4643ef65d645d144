/*
 * Stand-in for the Windows registry as the maker's framework uses it (QuareFen.Windows.Registries):
 * each key is a JSON file of named values under the Windows stand-in's folder.
 */
using System.Text.Json;

namespace QuareFen.Windows.Registries
{
    /// <summary>
    /// A registry key becomes a JSON file in the Windows folder's Registry directory, named by its
    /// path with backslashes turned to underscores; values are ints, and SetValue rewrites the
    /// whole file.
    /// </summary>
    public sealed record ProductRegistryPair(string MachineKey, string UserKey)
    {
        /// <summary>
        /// The product's key under the user's hive.
        /// </summary>
        public string RegistryPath => UserKey;
    }

    public static class WindowsRegistryConstants
    {
        public static readonly ProductRegistryPair GalleTraPair = new("Software\\QuareFen\\GalleTra", "Software\\QuareFen\\GalleTra");
        public static readonly ProductRegistryPair GalleTraPairMicrosoftStore = new("Software\\QuareFen\\GalleTraStore", "Software\\QuareFen\\GalleTraStore");
        public static readonly ProductRegistryPair MobiPdfPair = new("Software\\QuareFen\\MobiPDF", "Software\\QuareFen\\MobiPDF");
        public static readonly ProductRegistryPair MobiPdfPairUnpacked = MobiPdfPair;
        public static readonly ProductRegistryPair MobiPdfPairMicrosoftStore = new("Software\\QuareFenMicrosoftStore\\MobiPDF", "Software\\QuareFenMicrosoftStore\\MobiPDF");
    }

    public class RegistryKey(string keyPath)
    {
        internal static string FileOf(string keyPath) => Path.Combine(global::Windows.StandIn.Folder, "Registry", keyPath.Replace('\\', '_') + ".json");

        private string FilePath => FileOf(keyPath);

        public bool TryGetValue(string name, out int value)
        {
            value = 0;
            if (!File.Exists(FilePath) || !JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))!.TryGetValue(name, out var element))
            {
                return false;
            }

            value = element.GetInt32();
            return true;
        }

        public void SetValue(string name, int value)
        {
            var values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))! : [];
            values[name] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
