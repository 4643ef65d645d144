/*
 * Decides whether a failed service run should be retried, counting failures per handler instance
 * and waiting a fixed delay before each allowed retry.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Services.FaultHandling
{
    internal class ServiceFaultHandler : IServiceFaultHandler
    {
        private int failedAttemptsCount = 0;
        private readonly ILogger logger;
        private readonly int delay = 10 * 1000;
        private readonly int maxFailedRunAttempts = 100;

        /// <summary>
        /// The public constructor uses a 1000 ms delay and a limit of 100, replacing the field
        /// initializers.
        /// </summary>
        public ServiceFaultHandler(ILogger logger) : this(logger, 1000, 100)
        {
        }

        internal ServiceFaultHandler(ILogger logger, int delay, int maxFailedRunAttempts)
        {
            this.logger = logger;
            this.delay = delay;
            this.maxFailedRunAttempts = maxFailedRunAttempts;
        }

        public bool TryHandleFault(CancellationToken cancellationToken)
        {
            bool faultHandled = false;

            // The count is incremented before the comparison, so with a limit of 100, failures 1
            // to 99 get a retry and the 100th returns false.
            if (++failedAttemptsCount < maxFailedRunAttempts)
            {
                try
                {
                    // Cancellation during the wait ends retries, because the catch below leaves
                    // faultHandled false.
                    Task.Delay(delay, cancellationToken).GetAwaiter().GetResult();
                    logger.LogInfo($"Attempt to restart the failed service. FailedRunAttempts:{failedAttemptsCount}, MaxFailedRunAttempts:{maxFailedRunAttempts}");
                    faultHandled = true;
                }
                catch (OperationCanceledException)
                {
                    logger.LogInfo($"ServiceFaultHandler was canceled");
                }
            }
            else
            {
                logger.LogInfo($"Reached maximum service failed run attempts. Service will be terminated");
            }

            return faultHandled;
        }
    }
}
