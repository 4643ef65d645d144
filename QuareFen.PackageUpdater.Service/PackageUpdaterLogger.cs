/*
 * Wraps the shared core logger for the package updater: plain-string messages get a fixed service
 * prefix and are written only when their level is enabled, and error-level calls are also
 * forwarded to telemetry. Interpolated-handler overloads rely on the handler's own enabled flag
 * and pass the handler through unprefixed, while exception-only overloads skip both the level
 * check and the prefix. Warning, info and debug output stays local.
 */
using System;
using QuareFen.Telemetry;
using System.Runtime.CompilerServices;

namespace QuareFen.PackageUpdater.Service;

internal class PackageUpdaterLogger(QuareFen.Core.Contracts.Interfaces.ILogger logger, ITelemetry telemetry) : IPackageUpdaterLogger, QuareFen.Core.Contracts.Interfaces.ILogger
{
    private readonly QuareFen.Core.Contracts.Interfaces.ILogger logger = logger;
    private readonly ITelemetry telemetry = telemetry;

    /// <summary>
    /// For example, "Mutex Acquired" becomes "PackageUpdaterService: Mutex Acquired".
    /// </summary>
    private static string CreateLogMessage(string message)
    {
        return $"PackageUpdaterService: {message}";
    }

    /// <summary>
    /// Every plain-string overload asks this before formatting, so a disabled level costs no string
    /// building and sends no telemetry.
    /// </summary>
    public bool IsEnabled(Core.Contracts.Interfaces.LogLevel logLevel) => logger.IsEnabled(logLevel);

    public void LogInfo(string message)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Info))
        {
            logger.LogInfo(CreateLogMessage(message));
        }
    }

    public void LogInfo(Exception exception) => logger.LogInfo(exception);

    public void LogInfo(string message, Exception exception)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Info))
        {
            logger.LogInfo(CreateLogMessage(message), exception);
        }
    }

    /// <summary>
    /// The empty-string attribute argument makes the compiler pass this logger to the handler's
    /// constructor, which is where the handler can settle IsEnabled before any interpolation hole
    /// is formatted.
    /// </summary>
    public void LogInfo([InterpolatedStringHandlerArgument("")] ref LogInfoInterpolatedStringHandler handler)
    {
        if (handler.IsEnabled)
        {
            logger.LogInfo(ref handler);
        }
    }

    public void LogInfo([InterpolatedStringHandlerArgument("")] ref LogInfoInterpolatedStringHandler handler, Exception exception)
    {
        if (handler.IsEnabled)
        {
            logger.LogInfo(ref handler, exception);
        }
    }

    public void LogDebug(string message)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Debug))
        {
            logger.LogDebug(CreateLogMessage(message));
        }
    }

    public void LogDebug(Exception exception) => logger.LogDebug(exception);

    public void LogDebug(string message, Exception exception)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Debug))
        {
            logger.LogDebug(CreateLogMessage(message), exception);
        }
    }

    public void LogDebug([InterpolatedStringHandlerArgument("")] ref LogDebugInterpolatedStringHandler handler)
    {
        if (handler.IsEnabled)
        {
            logger.LogDebug(ref handler);
        }
    }

    public void LogDebug([InterpolatedStringHandlerArgument("")] ref LogDebugInterpolatedStringHandler handler, Exception exception)
    {
        if (handler.IsEnabled)
        {
            logger.LogDebug(ref handler, exception);
        }
    }

    /// <summary>
    /// The local log gets the prefixed text, while telemetry receives the raw message at Warning
    /// severity, not Error.
    /// </summary>
    public void LogError(string message)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Error))
        {
            logger.LogError(CreateLogMessage(message));
            telemetry.SendMessage(message, severityLevel: SeverityLevel.Warning);
        }
    }

    /// <summary>
    /// Unlike the other error overloads, this one checks no level, so the exception always reaches
    /// both the log and telemetry.
    /// </summary>
    public void LogError(Exception exception)
    {
        logger.LogError(exception);
        telemetry.SendException(exception);
    }

    /// <summary>
    /// Only the exception goes to telemetry; the message stays in the local log.
    /// </summary>
    public void LogError(string message, Exception exception)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Error))
        {
            logger.LogError(CreateLogMessage(message), exception);
            telemetry.SendException(exception);
        }
    }

    public void LogError([InterpolatedStringHandlerArgument("")] ref LogErrorInterpolatedStringHandler handler)
    {
        if (handler.IsEnabled)
        {
            logger.LogError(ref handler);
            // GetFormattedText gives telemetry the text of the same handler that was just logged,
            // sent at Warning severity.
            telemetry.SendMessage(handler.GetFormattedText(), severityLevel: SeverityLevel.Warning);
        }
    }

    public void LogError([InterpolatedStringHandlerArgument("")] ref LogErrorInterpolatedStringHandler handler, Exception exception)
    {
        if (handler.IsEnabled)
        {
            logger.LogError(ref handler, exception);
            // As with the plain-string variant, the formatted message is not sent; telemetry gets
            // only the exception.
            telemetry.SendException(exception);
        }
    }

    /// <summary>
    /// Warnings are logged locally only; none of the LogWarn overloads reports to telemetry.
    /// </summary>
    public void LogWarn(string message)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Warn))
        {
            logger.LogWarn(CreateLogMessage(message));
        }
    }

    public void LogWarn(Exception exception) => logger.LogWarn(exception);

    public void LogWarn(string message, Exception exception)
    {
        if (IsEnabled(QuareFen.Core.Contracts.Interfaces.LogLevel.Warn))
        {
            logger.LogWarn(CreateLogMessage(message), exception);
        }
    }

    public void LogWarn([InterpolatedStringHandlerArgument("")] ref LogWarningInterpolatedStringHandler handler)
    {
        if (handler.IsEnabled)
        {
            logger.LogWarn(ref handler);
        }
    }

    public void LogWarn([InterpolatedStringHandlerArgument("")] ref LogWarningInterpolatedStringHandler handler, Exception exception)
    {
        if (handler.IsEnabled)
        {
            logger.LogWarn(ref handler, exception);
        }
    }
}
