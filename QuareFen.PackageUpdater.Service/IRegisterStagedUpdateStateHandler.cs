/*
 * The state of the update cycle that registers a staged update when the package may shut down.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IRegisterStagedUpdateStateHandler : IOperationStateHandler
{
}
