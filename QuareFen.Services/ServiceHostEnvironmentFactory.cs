/*
 * Creates ServiceHostEnvironment objects for callers that only hold the factory interface. Each
 * environment gets the same logger factory, service host factory, restart registration and mutex
 * factory that were supplied at construction.
 */
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Windows;

namespace QuareFen.Services
{
    public class ServiceHostEnvironmentFactory : IServiceHostEnvironmentFactory
    {
        private readonly Func<ILogger> loggerFactory;
        private readonly Func<IServiceHost> serviceHostFactory;
        private readonly IApplicationRecoveryAndRestart applicationRecoveryAndRestart;
        private readonly IMutexFactory mutexFactory;

        public ServiceHostEnvironmentFactory(Func<ILogger> loggerFactory, Func<IServiceHost> serviceHostFactory, IApplicationRecoveryAndRestart applicationRecoveryAndRestart, IMutexFactory mutexFactory)
        {
            this.loggerFactory = loggerFactory;
            this.serviceHostFactory = serviceHostFactory;
            this.applicationRecoveryAndRestart = applicationRecoveryAndRestart;
            this.mutexFactory = mutexFactory;
        }

        /// <summary>
        /// Each call returns a new environment that holds no mutex yet. The flag decides whether a
        /// later successful TryStartExclusive registers the process for restart.
        /// </summary>
        public IServiceHostEnvironment Create(bool registerProcessForRestartOnCrash)
        {
            return new ServiceHostEnvironment(loggerFactory, serviceHostFactory, applicationRecoveryAndRestart, mutexFactory, registerProcessForRestartOnCrash);
        }
    }
}
