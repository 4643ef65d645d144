/*
 * Test doubles for what the hosts hand the PDF parts: a tag manager holding set values, the
 * application mode, and a temporary folder for settings and registry files.
 */
using System.Text.Json;
using MSAppNS.AppMode;
using OfficeSuite.TagManager.MsTagManager.Types;
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.Interfaces;

namespace PDFCommon.Tests
{
    internal sealed class FakeTagManager : ITagManagerProxy
    {
        public Dictionary<string, object> Values { get; } = new();

        public event EventHandler ValuesUpdated;

        public void Update(string key, object value)
        {
            Values[key] = value;
            ValuesUpdated?.Invoke(this, EventArgs.Empty);
        }

        public bool TryGetString(string key, out string value) => TryGet(key, out value);

        public bool TryGetBool(string key, out bool value) => TryGet(key, out value);

        public bool TryGetInt(string key, out int value) => TryGet(key, out value);

        private bool TryGet<T>(string key, out T value)
        {
            var found = Values.TryGetValue(key, out var stored) && stored is T;
            value = found ? (T)stored : default;
            return found;
        }

        public Func<Owned<ITagManagerProxy>> Factory => () => new Owned<ITagManagerProxy>(this);
    }

    internal sealed class FakeDispatcher : IDispatcher
    {
    }

    internal sealed class FakeApplicationMode(bool nonConverting) : ApplicationMode
    {
        public override bool IsNonConvertingUser() => nonConverting;
    }

    internal sealed class TempFolder : IDisposable
    {
        public string Path { get; } = Directory.CreateTempSubdirectory("pdfcommon-tests").FullName;

        public string File(string name) => System.IO.Path.Combine(Path, name);

        /// <summary>
        /// Writes the registry stand-in's values file with the given first start date.
        /// </summary>
        public string RegistryWithStartupDate(DateTime startupDate)
        {
            var file = File("registry.json");
            System.IO.File.WriteAllText(file, JsonSerializer.Serialize(new Dictionary<string, object> { ["StartupDate"] = startupDate }));
            return file;
        }

        public void Dispose() => Directory.Delete(Path, true);
    }
}
