/*
 * Supplies a fresh fault handler for each worker thread run.
 */
namespace QuareFen.Services.FaultHandling
{
    internal interface IServiceFaultHandlerFactory
    {
        IServiceFaultHandler CreateFaultHandler();
    }
}
