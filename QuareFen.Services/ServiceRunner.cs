/*
 * Owns one background worker thread that runs a service's execution worker, with a new
 * CancellationTokenSource created on each start. The runner is bound to the thread that
 * constructed it, and both Start and Stop throw when called from any other thread. Stop cancels,
 * waits up to ten seconds, then clears the thread and the token source, so a later Start launches
 * a fresh thread.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Services.Execution;

namespace QuareFen.Services
{
    internal class ServiceRunner : IServiceRunner
    {
        private readonly ILogger logger;
        private readonly IServiceExecutionWorker serviceExecutionWorker;
        private readonly ServiceDescriptor serviceDescriptor;
        private CancellationTokenSource? cancellationTokenSource;
        private Thread? workerThread;
        private int ownerThreadId = -1;

        public ServiceRunner(ILogger logger, IServiceExecutionWorker serviceExecutionWorker, ServiceDescriptor serviceDescriptor)
        {
            this.logger = logger;
            this.serviceExecutionWorker = serviceExecutionWorker;
            this.serviceDescriptor = serviceDescriptor;

            this.ownerThreadId = Environment.CurrentManagedThreadId;
        }

        public string ServiceName
        {
            get
            {
                return serviceDescriptor.Name;
            }
        }

        public void Start()
        {
            VerifyAccess();

            logger.LogInfo($"[{serviceDescriptor.Name}] Attempting to start the service");

            if (workerThread is null)
            {
                cancellationTokenSource = new();
                // IsBackground means a worker still running after Stop's timeout does not keep the
                // process alive.
                workerThread = new Thread(serviceExecutionWorker.Run)
                {
                    IsBackground = true
                };
                // The token is passed as the thread start argument; ServiceExecutionWorker.Run
                // casts it back from object.
                workerThread.Start(cancellationTokenSource.Token);
                logger.LogInfo($"[{serviceDescriptor.Name}] Starting worker thread");
            }
            else
            {
                logger.LogInfo($"[{serviceDescriptor.Name}] Start attempt ignored. The service is already running");
            }
            // This line is logged on both branches, including the ignored second start.
            logger.LogInfo($"[{serviceDescriptor.Name}] Start method completed successfully. The service is now running");
        }

        public void Stop()
        {
            VerifyAccess();

            logger.LogInfo($"[{serviceDescriptor.Name}] Attempting to stop the service");
            cancellationTokenSource?.Cancel();
            // Join returns after 10000 ms even if the worker has not ended; the fields are still
            // cleared, so that thread is no longer tracked.
            workerThread?.Join(10000);
            logger.LogInfo($"[{serviceDescriptor.Name}] The worker thread is now stopped");
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = null;
            workerThread = null;

            logger.LogInfo($"[{serviceDescriptor.Name}] Stop method completed successfully. The service is fully stopped");
        }

        private void VerifyAccess()
        {
            if (ownerThreadId != Environment.CurrentManagedThreadId)
            {
                throw new InvalidOperationException("The calling thread cannot access this object because a different thread owns it.");
            }
        }
    }
}
