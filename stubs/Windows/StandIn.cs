/*
 * Stand-in for the state that Windows keeps for packages: the installed and staged packages live
 * in a JSON file under the local application data folder, so a later run reads what an earlier one
 * did. What the OS would show or launch is recorded in a log beside it.
 */
using System.IO.Compression;
using System.Text.Json;
using System.Xml.Linq;

namespace Windows
{
    public sealed class PackageRecord
    {
        public string Name { get; set; }
        public string Publisher { get; set; }
        public string Version { get; set; }
        public string Architecture { get; set; } = "neutral";
        public string DisplayName { get; set; }
        public bool IsOptional { get; set; }
        public bool IsFramework { get; set; }
        public string SignatureKind { get; set; }
        public List<string> OptionalPackages { get; set; } = [];
    }

    public sealed class PackageState
    {
        public PackageRecord? Current { get; set; }
        public List<PackageRecord> Installed { get; set; } = [];
        public List<PackageRecord> Staged { get; set; } = [];
    }

    public static class StandIn
    {
        private static readonly object Sync = new();

        public static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "WindowsStandIn");

        public static string StateFile => Path.Combine(Folder, "packages.json");

        public static string LogFile => Path.Combine(Folder, "windows.log");

        public static PackageState Load()
        {
            lock (Sync)
            {
                return File.Exists(StateFile) ? JsonSerializer.Deserialize<PackageState>(File.ReadAllText(StateFile))! : new PackageState();
            }
        }

        public static void Save(PackageState state)
        {
            lock (Sync)
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(StateFile, JsonSerializer.Serialize(state, new JsonSerializerOptions { WriteIndented = true }));
            }
        }

        public static void Record(string line)
        {
            lock (Sync)
            {
                Directory.CreateDirectory(Folder);
                File.AppendAllText(LogFile, $"{DateTimeOffset.Now:O} {line}{Environment.NewLine}");
            }
        }

        /// <summary>
        /// Reads the identity from AppxManifest.xml of a package file; for a bundle, from the first
        /// application package inside it.
        /// </summary>
        public static PackageRecord ReadManifest(Stream packageStream)
        {
            using var archive = new ZipArchive(packageStream, ZipArchiveMode.Read);
            var bundleManifest = archive.GetEntry("AppxMetadata/AppxBundleManifest.xml");
            if (bundleManifest != null)
            {
                using var bundleStream = bundleManifest.Open();
                var fileName = XDocument.Load(bundleStream).Descendants().First(e => e.Name.LocalName == "Package" && (string?)e.Attribute("Type") != "resource").Attribute("FileName")!.Value;
                using var inner = new MemoryStream();
                archive.GetEntry(fileName)!.Open().CopyTo(inner);
                inner.Position = 0;
                return ReadManifest(inner);
            }

            using var manifestStream = archive.GetEntry("AppxManifest.xml")!.Open();
            var manifest = XDocument.Load(manifestStream);
            var identity = manifest.Descendants().First(e => e.Name.LocalName == "Identity");
            // Neither SignatureKind nor OptionalPackages is read from the manifest, so a package
            // recorded from a file comes back through Package with PackageSignatureKind.None and
            // no dependencies, whatever its real signature.
            return new PackageRecord
            {
                Name = identity.Attribute("Name")!.Value,
                Publisher = identity.Attribute("Publisher")!.Value,
                Version = identity.Attribute("Version")!.Value,
                Architecture = (string?)identity.Attribute("ProcessorArchitecture") ?? "neutral",
                DisplayName = manifest.Descendants().FirstOrDefault(e => e.Name.LocalName == "DisplayName")?.Value,
                IsOptional = manifest.Descendants().Any(e => e.Name.LocalName == "MainPackageDependency"),
                IsFramework = manifest.Descendants().Any(e => e.Name.LocalName == "Framework" && e.Value == "true"),
            };
        }
    }
}
