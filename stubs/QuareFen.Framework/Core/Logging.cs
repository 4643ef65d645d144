/*
 * Stand-in for the maker's logging library (QuareFen.Logging): a logger factory whose ZLogger
 * builder names a level and a file, and an adapter that writes the ILogger calls as lines to that
 * file.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Logging
{
    public class LoggerFactory
    {
    }

    public sealed class ZLoggerBuilder
    {
        internal LogLevel MinimumLevel { get; private set; } = LogLevel.Info;

        internal string FileName { get; private set; }

        public ZLoggerBuilder SetMinimumLevel(LogLevel level)
        {
            MinimumLevel = level;
            return this;
        }

        public ZLoggerBuilder SetRollingFileName(string fileName)
        {
            FileName = fileName;
            return this;
        }
    }

    public static class ZLoggerFactoryExtensions
    {
        public static ZLoggerBuilder CreateZLogger(this LoggerFactory factory, Func<ZLoggerBuilder, ZLoggerBuilder> configure) => configure(new ZLoggerBuilder());
    }

    public class QuareFenLoggerAdapter(ZLoggerBuilder builder) : ILogger
    {
        private readonly object sync = new();

        public bool IsEnabled(LogLevel logLevel) => logLevel >= builder.MinimumLevel;

        private void Write(LogLevel level, string? message, Exception? exception = null)
        {
            if (!IsEnabled(level))
            {
                return;
            }

            lock (sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(builder.FileName))!);
                File.AppendAllText(builder.FileName, $"{DateTimeOffset.Now:O} [{level}] [{Environment.CurrentManagedThreadId}] {message}{(exception == null ? string.Empty : " " + exception)}{Environment.NewLine}");
            }
        }

        public void LogInfo(string message) => Write(LogLevel.Info, message);
        public void LogInfo(Exception exception) => Write(LogLevel.Info, null, exception);
        public void LogInfo(string message, Exception exception) => Write(LogLevel.Info, message, exception);
        public void LogInfo(ref LogInfoInterpolatedStringHandler handler) => Write(LogLevel.Info, handler.GetFormattedText());
        public void LogInfo(ref LogInfoInterpolatedStringHandler handler, Exception exception) => Write(LogLevel.Info, handler.GetFormattedText(), exception);

        public void LogDebug(string message) => Write(LogLevel.Debug, message);
        public void LogDebug(Exception exception) => Write(LogLevel.Debug, null, exception);
        public void LogDebug(string message, Exception exception) => Write(LogLevel.Debug, message, exception);
        public void LogDebug(ref LogDebugInterpolatedStringHandler handler) => Write(LogLevel.Debug, handler.GetFormattedText());
        public void LogDebug(ref LogDebugInterpolatedStringHandler handler, Exception exception) => Write(LogLevel.Debug, handler.GetFormattedText(), exception);

        public void LogError(string message) => Write(LogLevel.Error, message);
        public void LogError(Exception exception) => Write(LogLevel.Error, null, exception);
        public void LogError(string message, Exception exception) => Write(LogLevel.Error, message, exception);
        public void LogError(ref LogErrorInterpolatedStringHandler handler) => Write(LogLevel.Error, handler.GetFormattedText());
        public void LogError(ref LogErrorInterpolatedStringHandler handler, Exception exception) => Write(LogLevel.Error, handler.GetFormattedText(), exception);

        public void LogWarn(string message) => Write(LogLevel.Warn, message);
        public void LogWarn(Exception exception) => Write(LogLevel.Warn, null, exception);
        public void LogWarn(string message, Exception exception) => Write(LogLevel.Warn, message, exception);
        public void LogWarn(ref LogWarningInterpolatedStringHandler handler) => Write(LogLevel.Warn, handler.GetFormattedText());
        public void LogWarn(ref LogWarningInterpolatedStringHandler handler, Exception exception) => Write(LogLevel.Warn, handler.GetFormattedText(), exception);
    }
}
