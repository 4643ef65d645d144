/*
 * Creates a host environment registered for restart and tries to take the per-product
 * single-instance lock; only if that succeeds does it run the service host until the host
 * finishes. The using declaration disposes the environment afterwards, which releases the lock.
 */
namespace QuareFen.Services
{
    internal class ServiceApplication
    {
        private readonly string productFamilyName;
        private readonly IServiceHostEnvironmentFactory serviceHostEnvironmentFactory;

        public ServiceApplication(string productFamilyName, IServiceHostEnvironmentFactory serviceHostEnvironmentFactory)
        {
            this.productFamilyName = productFamilyName;
            this.serviceHostEnvironmentFactory = serviceHostEnvironmentFactory;
        }

        public void Run()
        {
            using var serviceHostEnvironment = serviceHostEnvironmentFactory.Create(registerProcessForRestartOnCrash: true);

            string syncObjName = $"ServiceHost_mutex_{productFamilyName}";
            if (serviceHostEnvironment.TryStartExclusive(syncObjName, out IServiceHost serviceHost))
            {
                serviceHost.Run();
            }
        }
    }
}
