/*
 * Stand-in for the maker's non-UI application framework parts that the notifications library
 * uses: configuration and log setup, known folders, the single-instance check (a named
 * mutex), UI language and localization, the suite's modules and how they are found, started and
 * brought forward (through the Windows stand-in's package catalogue and log), JSON serialization,
 * the tag manager's periodic downloader (a network host: it downloads nothing) and the shutdown
 * disposables.
 */
using System.Diagnostics;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using QuareFen.Modules;

namespace MSAppNS
{
    public static partial class AppConfiguration
    {
        public static bool WriteDebugLogsInRelease { get; set; }

        public static bool LogTimeMeasurement { get; set; }

        public static void PrintConfigurationInLog()
        {
            QuareFen.Logging.Log.WriteRelease(nameof(AppConfiguration),
                $"IsProductionEnvironment={IsProductionEnvironment}, WriteDebugLogsInRelease={WriteDebugLogsInRelease}, LogTimeMeasurement={LogTimeMeasurement}");
        }
    }
}

namespace MSAppNS.Utils.Logger
{
    public static class MSLog
    {
        public static bool WriteDuringRelease { get; private set; }

        public static bool WriteTimeMeasurementMark { get; private set; }

        public static void Setup(bool writeDuningRelease, bool writeTimeMeasurmentMark)
        {
            WriteDuringRelease = writeDuningRelease;
            WriteTimeMeasurementMark = writeTimeMeasurmentMark;
        }
    }
}

namespace MSAppNS.Utils
{
    public enum KnownFolder
    {
        Downloads,
    }

    public static class KnownFolders
    {
        /// <summary>
        /// The user's Downloads folder; false when it does not exist.
        /// </summary>
        public static bool TryGetPath(KnownFolder folder, ref string path)
        {
            var candidate = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            if (!Directory.Exists(candidate))
                return false;

            path = candidate;
            return true;
        }
    }
}

namespace MSAppNS
{
    /// <summary>
    /// Takes the named per-user instance mutex on creation; the first process to hold it is the
    /// running instance for as long as it lives, however often it asks.
    /// </summary>
    public sealed class ServiceApplication : IDisposable
    {
        private readonly Mutex mutex;
        private readonly bool ownsInstance;

        public ServiceApplication(string instanceName)
        {
            mutex = new Mutex(true, instanceName, out ownsInstance);
        }

        public bool IsAlreadyRunning() => !ownsInstance;

        public void Dispose()
        {
            try
            {
                if (ownsInstance)
                    mutex.ReleaseMutex();
            }
            catch (ApplicationException)
            {
                // Released from another thread than the one that took it; disposing frees it.
            }

            mutex.Dispose();
        }
    }
}

namespace QuareFen.Windows
{
    public static class DeploymentTypeNames
    {
        public static string GetDeploymentTypeName(this DeploymentType deploymentType) => deploymentType.ToString();
    }
}

namespace QuareFen.Localization
{
    using MSAppNS.Localization;

    public class UILanguageDefinitions
    {
        public IReadOnlyList<string> LangCodes { get; } = ["en-US", "de-DE", "fr-FR", "es-ES", "it-IT", "pt-BR", "ja-JP", "zh-CN"];

        public string DefaultLangCode => LangCodes[0];
    }
}

namespace MSAppNS.Localization
{
    using OfficeSuite.Settings;

    using QuareFen.Localization;

    public sealed record UILanguageDetails(string LangCode);

    public interface IUILanguageStore
    {
        UILanguageDetails GetLanguage();
    }

    /// <summary>
    /// The user's UI language when it is one of the definitions, else the default one.
    /// </summary>
    public class UILanguageStore(UILanguageDefinitions definitions, ILanguageSettings languageSettings) : IUILanguageStore
    {
        public UILanguageDetails GetLanguage()
        {
            var langCode = languageSettings.LanguageDetails.LangCode;
            return new UILanguageDetails(definitions.LangCodes.Contains(langCode) ? langCode : definitions.DefaultLangCode);
        }
    }

    public interface ILanguageSettings
    {
        UILanguageDetails LanguageDetails { get; }
    }

    /// <summary>
    /// The UI language saved in the shared settings, read anew on each access.
    /// </summary>
    public class LanguageSettings(ISharedSettingsRepository settingsRepository) : ILanguageSettings
    {
        public UILanguageDetails LanguageDetails => new(settingsRepository.Read<IUILanguageDetails>(QuareFen.Configuration.LocalStorageSettings.DataLoadingMode.Immediately).LangCode);
    }

    /// <summary>
    /// The connection takes a two-letter language; English when the culture is not known.
    /// </summary>
    public class MSConnectLanguageProvider
    {
        public string GetLanguageOrDefault(string culture)
        {
            try
            {
                return string.IsNullOrEmpty(culture) ? "en" : new CultureInfo(culture).TwoLetterISOLanguageName;
            }
            catch (CultureNotFoundException)
            {
                return "en";
            }
        }
    }
}

namespace OfficeSuite.Localization
{
    /// <summary>
    /// A localized string resource.
    /// </summary>
    public class LString
    {
        public string Value { get; set; }

        public override string ToString() => Value;
    }

    public class Localizer(Func<string, LString> lookup)
    {
        public string Localize(string id) => lookup(id)?.Value;
    }

}

namespace QuareFen.Modules
{
    public enum Modules
    {
        None,
        PDFExtra,
    }
}

namespace MSAppNS.Installations
{
    using global::Windows;

    /// <summary>
    /// The suite's modules by process name, and the package each is installed as.
    /// </summary>
    public partial class OfficeSuiteApplications
    {
        private static readonly Dictionary<string, Modules> ModulesByProcessName = new() { ["GalleTra"] = Modules.PDFExtra };

        public Modules GetModule(string processName) => processName != null && ModulesByProcessName.TryGetValue(processName, out var module) ? module : Modules.None;

        public static string PackageNameOf(Modules module) => "QuareFen." + module;
    }

    public partial class InstallationChecker
    {
        public bool IsMobiOfficeModuleInstalled(Modules module)
        {
            return module != Modules.None && StandIn.Load().Installed.Any(p => p.Name == OfficeSuiteApplications.PackageNameOf(module));
        }
    }
}

namespace MSAppNS.InstanceRunner
{
    using global::Windows;

    public static class AppActivationChecker
    {
        public static IEnumerable<Process> GetRunningOfficeSuiteApps(IEnumerable<string> moduleNames) => moduleNames.SelectMany(Process.GetProcessesByName).ToList();
    }

    /// <summary>
    /// Starts a module in the mode asked for; the start is recorded in the Windows stand-in's log.
    /// </summary>
    public static partial class Runner
    {
        private static void Launch(Modules module, string mode) => StandIn.Record($"Launched {module} ({mode})");

        public static void OpenMobiOfficeModuleWithExpiredTrial(Modules module) => Launch(module, "ExpiredTrial");

        public static void OpenMobiOfficeModuleWithPostExpiredTrial(Modules module) => Launch(module, "PostExpiredTrial");

        public static void OpenMobiOfficeModuleWithTrialReminder(Modules module) => Launch(module, "TrialReminder");

        public static void OpenMobiOfficeModuleWithLowOffer(Modules module) => Launch(module, "LowOffer");

        public static void OpenMobiOfficeModuleWithHighOffer(Modules module) => Launch(module, "HighOffer");
    }
}

namespace QuareFen.Wpf.Utils
{
    public static class ApplicationUtils
    {
        public static void BringWindowToFront(Process process) => global::Windows.StandIn.Record($"Brought to front {process.ProcessName} ({process.Id})");
    }
}

namespace QuareFen.Serialization
{
    public static class ObjectSerializer
    {
        public static string SerializeToJson<T>(T value, JsonTypeInfo<T> typeInfo) => JsonSerializer.Serialize(value, typeInfo);

        public static T DeserializeFromJson<T>(string json, JsonTypeInfo<T> typeInfo) => JsonSerializer.Deserialize(json, typeInfo);
    }
}

namespace MSAppNS.TagManager
{
    public enum SyncMode
    {
        Wifi,
    }
}

namespace OfficeSuite.TagManager.MsTagManager
{
    public interface ITagManagerLogger
    {
    }
}

namespace OfficeSuite.TagManager.MsTagManager.Fetch
{
    using MSAppNS.TagManager;

    public interface ITagManagerSettingsStorage
    {
        /// <summary>
        /// Where the downloaded container is kept.
        /// </summary>
        string TagManagerDirectory { get; }
    }

    /// <summary>
    /// Downloading is the network's: the stand-in keeps its schedule but fetches nothing, so the
    /// container last stored in the storage's folder stays in force.
    /// </summary>
    public sealed class TagManagerFilePeriodicDownloader(string containerId, ITagManagerSettingsStorage settingsStorage) : IDisposable
    {
        public SyncMode? RunningMode { get; private set; }

        public void Start(SyncMode syncMode)
        {
            Directory.CreateDirectory(settingsStorage.TagManagerDirectory);
            RunningMode = syncMode;
        }

        public void Dispose() => RunningMode = null;
    }

    public sealed class TagManagerPeriodicDownloaderCreator(string containerId, ITagManagerSettingsStorage settingsStorage)
    {
        public TagManagerFilePeriodicDownloader Create() => new(containerId, settingsStorage);
    }
}

namespace OfficeSuite
{
    /// <summary>
    /// What must be disposed when the application shuts down.
    /// </summary>
    public sealed class ApplicationShutDownDisposables : IDisposable
    {
        private readonly List<IDisposable> disposables = new();

        public void Dispose()
        {
            disposables.ForEach(d => d.Dispose());
            disposables.Clear();
        }
    }
}

namespace MSAppNS.TagManager.Providers.ReceivedFilesNotification
{
    /// <summary>
    /// The received-files notification's remote configuration.
    /// </summary>
    public interface IReceivedFilesNotificationConfigProvider
    {
    }
}
