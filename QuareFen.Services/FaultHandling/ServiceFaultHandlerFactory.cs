/*
 * Gives each caller a new ServiceFaultHandler that shares one logger, so every worker thread run
 * starts its failure count at zero.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Services.Execution;

namespace QuareFen.Services.FaultHandling
{
    internal class ServiceFaultHandlerFactory : IServiceFaultHandlerFactory
    {
        private ILogger logger;

        public ServiceFaultHandlerFactory(ILogger logger)
        {
            this.logger = logger;
        }

        public IServiceFaultHandler CreateFaultHandler()
        {
            return new ServiceFaultHandler(logger);
        }
    }
}
