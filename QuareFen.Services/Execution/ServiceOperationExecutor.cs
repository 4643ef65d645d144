/*
 * Runs one attempt of a service: it creates an instance from the descriptor, runs it with the
 * token, and disposes it afterwards, also on failure.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Services.FaultHandling;

namespace QuareFen.Services.Execution
{
    internal class ServiceOperationExecutor : IServiceOperationExecutor
    {
        private readonly ILogger logger;

        public ServiceOperationExecutor(ILogger logger)
        {
            this.logger = logger;
        }

        public bool TryExecute(ServiceDescriptor serviceDescriptor, CancellationToken cancellationToken)
        {
            using var service = serviceDescriptor.CreateInstance();
            try
            {
                service.Run(cancellationToken);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from Run, including OperationCanceledException, is logged and
                // turned into false, which the worker treats as a failure or a cancellation.
                logger.LogError($"Service Operation Executor failed the execution of the Run method", ex);
                return false;
            }
        }
    }
}
