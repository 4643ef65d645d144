/*
 * Builds a new file logger for each requested path. A fresh LoggerFactory is set up with ZLogger
 * at a minimum level of Debug, writing to a rolling file named from logFilePath, and the result is
 * wrapped in QuareFenLoggerAdapter.
 */
using QuareFen.Core.Configuration;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Logging;

namespace QuareFen.Services.Logging
{
    internal class ServiceLoggerFactory : IServiceLoggerFactory
    {
        private readonly IReadOnlyConfiguration configuration;

        public ServiceLoggerFactory(IReadOnlyConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public ILogger CreateLogger(string logFilePath)
        {
            var loggerFactory = new LoggerFactory();
            var zLoggerFactory = loggerFactory.CreateZLogger(builder => builder.SetMinimumLevel(LogLevel.Debug).SetRollingFileName(logFilePath));
            return new QuareFenLoggerAdapter(zLoggerFactory);
        }
    }
}
