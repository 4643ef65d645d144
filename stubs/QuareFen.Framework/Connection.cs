/*
 * Stand-in for the maker's connection, telemetry and push hosts that the notifications library
 * starts (MSAppNS.MSConnect, QuareFen.Telemetry, QuareFen.Notifications.Firebase), and the
 * app-mode and user contracts it reads. Nothing goes over the network: the connection answers as
 * for a signed-out, unpaid user, telemetry is written to the log, and push registers nothing.
 */
using System.Text.Json;
using MSAppNS.Promotions;
using OfficeSuite.TagManager.Firebase;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;

namespace QuareFen.MSConnect
{
    public partial interface IUserProvider
    {
        /// <summary>
        /// The signed-in account; null when signed out.
        /// </summary>
        string UserId => User is { IsLogged: true } user ? user.Account : null;
    }
}

namespace MSAppNS.MSConnect.Features
{
    public interface IProductRelevantFeatures
    {
        IEnumerable<string> Features { get; }
    }
}

namespace MSAppNS.MSConnect
{
    /// <summary>
    /// The connection to the maker's account service. Init reports finished on the caller's
    /// context; the user stays signed out. Promotions are those last received, kept in
    /// promotions.json of the connection's cache folder; none until one is there.
    /// </summary>
    public sealed class MSConnect
    {
        public static MSConnect Instance { get; } = new();

        public static string CacheDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuareFen", "MSConnect");

        public event EventHandler InitFinished;

        public bool IsSignedIn => false;

        public MSAppNS.AppMode.ApplicationMode ApplicationMode { get; } = new();

        public async Task InitAsync(string language, IEnumerable<string> features, ITelemetry telemetry, ILogger logger)
        {
            await Task.Yield();
            logger.LogInfo($"MSConnect initialized for language {language}, signed out");
            InitFinished?.Invoke(this, EventArgs.Empty);
        }

        public IReadOnlyList<Promotion> GetPromotions()
        {
            var path = Path.Combine(CacheDirectory, "promotions.json");
            return File.Exists(path) ? JsonSerializer.Deserialize<List<Promotion>>(File.ReadAllText(path)) : [];
        }
    }
}

namespace MSAppNS.Promotions
{
    public sealed class PromotionPayload
    {
        public string NotificationTitle { get; set; }
        public string NotificationContent { get; set; }
        public string ActionText { get; set; }
        public string ActionUrl { get; set; }
    }

    public sealed class Promotion
    {
        public string Id { get; set; }
        public PromotionPayload Payload { get; set; }
    }
}

namespace QuareFen.Telemetry
{
    /// <summary>
    /// The process-wide telemetry client; what it would send goes to the log of the running
    /// telemetry runtime, and is dropped before one runs.
    /// </summary>
    public sealed class MsTelemetry : ITelemetry
    {
        public static MsTelemetry Instance { get; } = new();

        internal ILogger Logger { get; set; }

        private ITelemetry Target => Logger == null ? null : new LoggerTelemetry(Logger);

        public void SendException(Exception exception, bool isHandled = true) => Target?.SendException(exception, isHandled);

        public void SendException(string message, Exception exception, string source = null, IDictionary<string, string> properties = null) => Target?.SendException(message, exception, source, properties);

        public void SendMessage(string message, SeverityLevel severityLevel = SeverityLevel.Information, bool isImportant = false) => Target?.SendMessage(message, severityLevel, isImportant);

        public void SendEvent(string name, IDictionary<string, object> properties, IDictionary<string, double> metrics, SeverityLevel severityLevel) => Target?.SendEvent(name, properties, metrics, severityLevel);
    }
}

namespace QuareFen.Telemetry.SentryIO
{
    public sealed record TelemetryRuntimeParameters(string applicationName, string telemetryHost, string quareFenDeploymentType,
        Func<Sentry.SentryLevel, bool> shouldSendSentryEvents, ILogger logger);

    /// <summary>
    /// Starts the telemetry client for the application; reports go to the log, not to the host.
    /// </summary>
    public sealed class TelemetryRuntime : IDisposable
    {
        public TelemetryRuntime(TelemetryRuntimeParameters parameters)
        {
            MsTelemetry.Instance.Logger = parameters.logger;
            parameters.logger.LogInfo($"Telemetry started for {parameters.applicationName} ({parameters.quareFenDeploymentType}), host {parameters.telemetryHost}, not contacted");
        }

        public void Dispose() => MsTelemetry.Instance.Logger = null;
    }
}

namespace QuareFen.Notifications.Firebase
{
    public sealed class FirebaseLoggerFactory(ITelemetry telemetry)
    {
    }

    /// <summary>
    /// Push messages need a signed-in user; for a signed-out one Setup registers nothing.
    /// </summary>
    public sealed class FirebaseNotifications(ILogger logger, IDispatcher dispatcher, IFireBaseConfig config,
        FirebaseLoggerFactory loggerFactory, MSAppNS.MSConnect.MSConnect msConnect) : IDisposable
    {
        public bool IsRegistered { get; private set; }

        public void Setup()
        {
            IsRegistered = msConnect.IsSignedIn;
            logger.LogInfo(IsRegistered ? "Push notifications registered" : "Push notifications not registered: signed out");
        }

        public void Dispose() => IsRegistered = false;
    }
}

