/*
 * Creates a logger that writes to the given file path.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Services.Logging
{
    internal interface IServiceLoggerFactory
    {
        ILogger CreateLogger(string logFilePath);
    }
}
