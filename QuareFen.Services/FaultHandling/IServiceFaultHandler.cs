/*
 * Decides after a failed run whether to retry, possibly after waiting.
 */
namespace QuareFen.Services.FaultHandling
{
    internal interface IServiceFaultHandler
    {
        bool TryHandleFault(CancellationToken cancellationToken);
    }
}
