/*
 * Stand-in for the maker's telemetry client (QuareFen.Telemetry): what would be sent is written to
 * the log instead; nothing goes over the network.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Telemetry
{
    /// <summary>
    /// Each ITelemetry call becomes one info-level line on the injected logger; severity, and for
    /// events the properties, go into the text, while metrics, source and isImportant are dropped.
    /// </summary>
    public enum SeverityLevel
    {
        Information,
        Warning,
        Error,
        Critical,
    }

    public interface ITelemetry
    {
        void SendException(Exception exception, bool isHandled = true);
        void SendException(string? message, Exception exception, string? source = null, IDictionary<string, string>? properties = null);
        void SendMessage(string message, SeverityLevel severityLevel = SeverityLevel.Information, bool isImportant = false);
        void SendEvent(string name, IDictionary<string, object>? properties, IDictionary<string, double>? metrics, SeverityLevel severityLevel);
    }

    public class LoggerTelemetry(ILogger logger) : ITelemetry
    {
        public void SendException(Exception exception, bool isHandled = true) => logger.LogInfo($"Telemetry exception (handled: {isHandled}): {exception.GetType().Name}: {exception.Message}");

        public void SendException(string? message, Exception exception, string? source = null, IDictionary<string, string>? properties = null)
            => logger.LogInfo($"Telemetry exception: {message} {exception.GetType().Name}: {exception.Message} {string.Join(";", properties ?? new Dictionary<string, string>())}");

        public void SendMessage(string message, SeverityLevel severityLevel = SeverityLevel.Information, bool isImportant = false) => logger.LogInfo($"Telemetry message [{severityLevel}]: {message}");

        public void SendEvent(string name, IDictionary<string, object>? properties, IDictionary<string, double>? metrics, SeverityLevel severityLevel)
            => logger.LogInfo($"Telemetry event [{severityLevel}]: {name} {string.Join(";", properties ?? new Dictionary<string, object>())}");
    }
}
