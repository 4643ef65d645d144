/*
 * Thread body for a service runner: it names the thread, then executes the described service
 * repeatedly until one run succeeds, cancellation is requested, or the fault handler refuses
 * another retry. One fault handler is created per call, so its failure count covers all retries on
 * this thread but resets each time the runner starts a new thread.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Services.FaultHandling;

namespace QuareFen.Services.Execution
{
    internal class ServiceExecutionWorker : IServiceExecutionWorker
    {
        private readonly ILogger logger;
        private readonly IServiceOperationExecutor serviceOperationExecutor;
        private readonly IServiceFaultHandlerFactory serviceFaultHandlerFactory;
        private readonly ServiceDescriptor serviceDescriptor;

        public ServiceExecutionWorker(ILogger logger, IServiceOperationExecutor serviceOperationExecutor, IServiceFaultHandlerFactory serviceFaultHandlerFactory, ServiceDescriptor serviceDescriptor)
        {
            this.logger = logger;
            this.serviceOperationExecutor = serviceOperationExecutor;
            this.serviceFaultHandlerFactory = serviceFaultHandlerFactory;
            this.serviceDescriptor = serviceDescriptor;
        }

        public void Run(object? param)
        {
            Thread.CurrentThread.Name = $"[{serviceDescriptor.Name}] thread worker";
            // The argument must be the CancellationToken passed to Thread.Start; any other value
            // makes the unboxing cast throw.
            var cancellationToken = (CancellationToken)param!;

            logger.LogInfo($"Worker thread has started");

            IServiceFaultHandler serviceFaultHandler = serviceFaultHandlerFactory.CreateFaultHandler();

            while (!cancellationToken.IsCancellationRequested)
            {
                bool operationExecuted = serviceOperationExecutor.TryExecute(serviceDescriptor, cancellationToken);
                if (operationExecuted)
                {
                    logger.LogInfo($"Run completed without errors");
                    break;
                }
                else if (cancellationToken.IsCancellationRequested)
                {
                    // After a cancelled run no retry delay is taken; the while condition then ends
                    // the loop.
                    logger.LogInfo("Service operation was canceled");
                }
                else if (!serviceFaultHandler.TryHandleFault(cancellationToken))
                {
                    // the service reached the maximum failed attempts or was canceled.
                    break;
                }
            }
            logger.LogInfo($"Worker thread exit.");
        }
    }
}
