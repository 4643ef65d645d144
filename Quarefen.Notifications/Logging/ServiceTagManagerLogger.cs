/*
 * Adapts the suite's ILogger to the tag manager's logger interface, so tag manager messages end up
 * in the same log. Each method passes its message, and exception if any, unchanged to the ILogger
 * method of the same level. An informational entry can also carry an exception.
 */
using QuareFen.Core.Contracts.Interfaces;
using MsTagManager = OfficeSuite.TagManager.MsTagManager;
using System;

namespace Quarefen.Notifications.Logging
{
    public class ServiceTagManagerLogger : MsTagManager.ITagManagerLogger
    {
        private readonly ILogger logger;

        public ServiceTagManagerLogger(ILogger logger )
        {
            this.logger = logger;
        }

        public void LogDebug(string message)
        {
            logger.LogDebug(message);
        }

        public void LogError(string message, Exception exception)
        {
            logger.LogError(message, exception);
        }

        public void LogInfo(string message)
        {
            logger.LogInfo(message);
        }

        public void LogInfo(string message, Exception exception)
        {
            logger.LogInfo(message, exception);
        }
    }
}
