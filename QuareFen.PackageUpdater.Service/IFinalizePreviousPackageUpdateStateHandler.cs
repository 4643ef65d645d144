/*
 * The state of the update cycle that wraps up what the previous update left behind.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IFinalizePreviousPackageUpdateStateHandler : IOperationStateHandler
{
}
