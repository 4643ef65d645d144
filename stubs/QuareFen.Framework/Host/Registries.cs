/*
 * Stand-in for the Windows registry as the maker's framework uses it (QuareFen.Windows.Registries):
 * each key is a JSON file of named values under the Windows stand-in's folder.
 */
using System.Text.Json;

namespace QuareFen.Windows.Registries
{
    public sealed record ProductRegistryPair(string MachineKey, string UserKey);

    public static class WindowsRegistryConstants
    {
        public static readonly ProductRegistryPair GalleTraPair = new("Software\\QuareFen\\GalleTra", "Software\\QuareFen\\GalleTra");
        public static readonly ProductRegistryPair GalleTraPairMicrosoftStore = new("Software\\QuareFen\\GalleTraStore", "Software\\QuareFen\\GalleTraStore");
    }

    public interface IQuarefenRegistries
    {
        ProductRegistryPair Pair { get; }
    }

    public class QuarefenRegistries(ProductRegistryPair pair) : IQuarefenRegistries
    {
        public ProductRegistryPair Pair { get; } = pair;
    }

    public class RegistryKey(string keyPath)
    {
        private string FilePath => Path.Combine(global::Windows.StandIn.Folder, "Registry", keyPath.Replace('\\', '_') + ".json");

        public bool TryGetValue(string name, out int value)
        {
            value = 0;
            return File.Exists(FilePath) && JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))!.TryGetValue(name, out value);
        }

        public void SetValue(string name, int value)
        {
            var values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))! : [];
            values[name] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
