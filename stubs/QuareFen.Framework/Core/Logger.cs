/*
 * Stand-in for the maker's logging contract (QuareFen.Core.Contracts.Interfaces): the ILogger
 * members the code calls, and the interpolated-string handlers that skip formatting when a level
 * is off.
 */
using System.Runtime.CompilerServices;
using System.Text;
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Core.Contracts.Interfaces
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
    }

    public interface ILogger
    {
        bool IsEnabled(LogLevel logLevel);

        void LogInfo(string message);
        void LogInfo(Exception exception);
        void LogInfo(string message, Exception exception);
        void LogInfo([InterpolatedStringHandlerArgument("")] ref LogInfoInterpolatedStringHandler handler);
        void LogInfo([InterpolatedStringHandlerArgument("")] ref LogInfoInterpolatedStringHandler handler, Exception exception);

        void LogDebug(string message);
        void LogDebug(Exception exception);
        void LogDebug(string message, Exception exception);
        void LogDebug([InterpolatedStringHandlerArgument("")] ref LogDebugInterpolatedStringHandler handler);
        void LogDebug([InterpolatedStringHandlerArgument("")] ref LogDebugInterpolatedStringHandler handler, Exception exception);

        void LogError(string message);
        void LogError(Exception exception);
        void LogError(string message, Exception exception);
        void LogError([InterpolatedStringHandlerArgument("")] ref LogErrorInterpolatedStringHandler handler);
        void LogError([InterpolatedStringHandlerArgument("")] ref LogErrorInterpolatedStringHandler handler, Exception exception);

        void LogWarn(string message);
        void LogWarn(Exception exception);
        void LogWarn(string message, Exception exception);
        void LogWarn([InterpolatedStringHandlerArgument("")] ref LogWarningInterpolatedStringHandler handler);
        void LogWarn([InterpolatedStringHandlerArgument("")] ref LogWarningInterpolatedStringHandler handler, Exception exception);
    }
}

namespace QuareFen
{
    /// <summary>
    /// Builds the text only when the logger has the level on.
    /// </summary>
    public struct LogText
    {
        private StringBuilder? builder;

        internal LogText(ILogger logger, LogLevel level, out bool isEnabled)
        {
            isEnabled = logger.IsEnabled(level);
            builder = isEnabled ? new StringBuilder() : null;
        }

        public readonly bool IsEnabled => builder != null;

        public readonly void Append(object? value, string? format = null) => builder?.Append(value is IFormattable formattable ? formattable.ToString(format, null) : value);

        public override readonly string ToString() => builder?.ToString() ?? string.Empty;
    }

    [InterpolatedStringHandler]
    public struct LogInfoInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool isEnabled)
    {
        private readonly LogText text = new(logger, LogLevel.Info, out isEnabled);
        public readonly bool IsEnabled => text.IsEnabled;
        public readonly void AppendLiteral(string value) => text.Append(value);
        public readonly void AppendFormatted<T>(T value, string? format = null) => text.Append(value, format);
        public readonly string GetFormattedText() => text.ToString();
    }

    [InterpolatedStringHandler]
    public struct LogDebugInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool isEnabled)
    {
        private readonly LogText text = new(logger, LogLevel.Debug, out isEnabled);
        public readonly bool IsEnabled => text.IsEnabled;
        public readonly void AppendLiteral(string value) => text.Append(value);
        public readonly void AppendFormatted<T>(T value, string? format = null) => text.Append(value, format);
        public readonly string GetFormattedText() => text.ToString();
    }

    [InterpolatedStringHandler]
    public struct LogErrorInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool isEnabled)
    {
        private readonly LogText text = new(logger, LogLevel.Error, out isEnabled);
        public readonly bool IsEnabled => text.IsEnabled;
        public readonly void AppendLiteral(string value) => text.Append(value);
        public readonly void AppendFormatted<T>(T value, string? format = null) => text.Append(value, format);
        public readonly string GetFormattedText() => text.ToString();
    }

    [InterpolatedStringHandler]
    public struct LogWarningInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool isEnabled)
    {
        private readonly LogText text = new(logger, LogLevel.Warn, out isEnabled);
        public readonly bool IsEnabled => text.IsEnabled;
        public readonly void AppendLiteral(string value) => text.Append(value);
        public readonly void AppendFormatted<T>(T value, string? format = null) => text.Append(value, format);
        public readonly string GetFormattedText() => text.ToString();
    }
}
