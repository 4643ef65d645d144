/*
 * Runs the set of service runners on a Windows message loop and keeps the calling thread inside
 * that loop until it shuts down. Run prepares install configuration, queues every runner's Start
 * onto the loop, and listens for cross-process messages so that a message with Id 4 begins loop
 * shutdown. When the loop returns, for any reason, the finally block detaches the handlers and
 * stops every runner. A runner whose Stop fails is logged and sent to telemetry without holding up
 * the rest, and exceptions the loop reports as unhandled take the same path.
 */
using QuareFen.Configuration.Installer;
using QuareFen.Diagnostics;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;
using QuareFen.Windows;
using QuareFen.Windows.Threading;

namespace QuareFen.Services
{
    internal sealed class ServiceHost : IServiceHost
    {
        private readonly ITelemetry telemetry;
        private IEnumerable<IServiceRunner> serviceRunners;
        private readonly IProcessRegistry processRegistry;
        private readonly ILogger logger;
        private readonly IWindowsMessageLoopFactory windowsMessageLoopFactory;
        private readonly ICrossProcessDataBroadcasterFactory crossProcessDataBroadcasterFactory;
        private readonly IInstallConfigurationManager installConfigurationManager;
        private bool isStarted = false;

        public ServiceHost(ITelemetry telemetry, IEnumerable<IServiceRunner> serviceRunners, IProcessRegistry processRegistry, ILogger logger,
            IWindowsMessageLoopFactory windowsMessageLoopFactory, ICrossProcessDataBroadcasterFactory crossProcessDataBroadcasterFactory,
            IInstallConfigurationManager installConfigurationManager)
        {
            this.telemetry = telemetry;
            // Taken once, so that Start and Stop reach the same runners.
            this.serviceRunners = serviceRunners.ToList();
            this.processRegistry = processRegistry;

            if (logger is null)
            {
                throw new ArgumentNullException(nameof(logger), "Logger cannot be null.");
            }

            this.logger = logger;
            this.windowsMessageLoopFactory = windowsMessageLoopFactory;
            this.crossProcessDataBroadcasterFactory = crossProcessDataBroadcasterFactory;
            this.installConfigurationManager = installConfigurationManager;
        }

        public void Run()
        {
            var messageLoop = windowsMessageLoopFactory.CreateWindowsMessageLoop();
            messageLoop.UnhandledException += MessageLoop_UnhandledException;

            // Application logic
            if (isStarted)
            {
                // isStarted stays true for the whole time the loop runs and is reset only in the
                // finally block below.
                throw new InvalidOperationException("ServiceHost is already running.");
            }

            isStarted = true;

            if (!serviceRunners.Any())
            {
                throw new InvalidOperationException("ServiceHost cannot start because no serviceRunners have been added.");
            }

            logger.LogInfo("ServiceHost starting...");
            // The returned data is not used here; the call completes before any runner's Start is
            // queued.
            installConfigurationManager.CreateConfigurationData();

            foreach (IServiceRunner serviceRunner in serviceRunners)
            {
                // Start calls are queued through the loop rather than called directly here;
                // ServiceRunner throws if Start runs on a thread other than the one that created
                // it.
                messageLoop.BeginInvoke(serviceRunner.Start);
            }

            // The broadcaster lives for the rest of Run and is disposed when Run exits, after the
            // finally block has detached the handler.
            using var crossProcessDataBroadcaster = crossProcessDataBroadcasterFactory.CreateCrossProcessDataBroadcaster();

            EventHandler<Message> messageReceivedHandler = (s, e) =>
            {
                // Protocol activation launch has occurred. Shut down the Service, which will cause the application to exit.
                if (e.Id == 4)
                {
                    messageLoop.BeginShutdown();
                }
            };

            crossProcessDataBroadcaster.MessageReceived += messageReceivedHandler;

            try
            {
                logger.LogInfo("ServiceHost started.");
                // Blocks this thread for the host's whole lifetime; everything after this line
                // runs only once the loop stops.
                messageLoop.Run();
            }
            finally
            {
                messageLoop.UnhandledException -= MessageLoop_UnhandledException;

                crossProcessDataBroadcaster.MessageReceived -= messageReceivedHandler;
                // Runners are stopped in enumeration order, and each Stop waits up to ten seconds
                // for its worker thread, so shutdown can take about ten seconds per runner whose
                // service does not react to cancellation.
                StopServices(serviceRunners);

                logger.LogInfo("All services have been successfully stopped.");
                messageLoop = null;
                isStarted = false;
            }
        }

        private void MessageLoop_UnhandledException(object sender, Exception ex)
        {
            LogException(ex);
        }

        private void StopServices(IEnumerable<IServiceRunner> serviceRunners)
        {
            foreach (IServiceRunner serviceRunner in serviceRunners)
            {
                try
                {
                    serviceRunner.Stop();
                }
                catch (Exception ex)
                {
                    // Catching per runner means one failing Stop does not leave the remaining
                    // runners running.
                    LogException($"Failed to stop service {serviceRunner.ServiceName}:", ex);
                }
            }
        }

        private void LogException(string message, Exception ex)
        {
            logger.LogError(message, ex);
            telemetry.SendException(ex, false);
        }

        private void LogException(Exception ex)
        {
            logger.LogError(ex);
            telemetry.SendException(ex, false);
        }
    }
}
