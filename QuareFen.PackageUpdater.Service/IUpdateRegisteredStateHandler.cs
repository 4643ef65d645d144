/*
 * The state of the update cycle that waits once a staged update is registered.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IUpdateRegisteredStateHandler : IOperationStateHandler
{
}
