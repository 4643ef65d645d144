/*
 * Provides a service whose Run does no work: it blocks its worker thread until the cancellation
 * token fires, then logs and returns normally.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Services
{
    public class NullService : IService
    {
        private readonly ILogger logger;

        public NullService(ILogger logger)
        {
            this.logger = logger;
        }

        public void Dispose()
        {
        }

        public void Run(CancellationToken cancellationToken)
        {
            try
            {
                // wait without busy spinning
                // because this service will never start doing anything else
                Task delayTask = Task.Delay(Timeout.Infinite, cancellationToken);
                // The delay has no timeout, so it ends only through cancellation, which is caught
                // below as OperationCanceledException; Run then returns without error and the
                // executor counts it as a success.
                delayTask.GetAwaiter().GetResult();
            }
            catch (OperationCanceledException)
            {
                logger.LogDebug("NullService Run method cancellationToken was cancelled");
            }
            finally
            {
                logger.LogInfo("NullService Run method completed");
            }
        }
    }
}
