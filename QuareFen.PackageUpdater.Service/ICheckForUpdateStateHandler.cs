/*
 * The state of the update cycle that checks the feed and stages a newer update.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface ICheckForUpdateStateHandler : IOperationStateHandler
{
}
