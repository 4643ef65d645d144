/*
 * Runs one attempt of a service and returns false on failure.
 */
namespace QuareFen.Services.Execution
{
    internal interface IServiceOperationExecutor
    {
        bool TryExecute(ServiceDescriptor serviceDescriptor, CancellationToken cancellationToken);
    }
}
