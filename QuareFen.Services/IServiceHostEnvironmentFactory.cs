/*
 * Creates host environments; the flag controls restart registration on a successful start.
 */
namespace QuareFen.Services
{
    internal interface IServiceHostEnvironmentFactory
    {
        public IServiceHostEnvironment Create(bool registerProcessForRestartOnCrash); 

    }
}
