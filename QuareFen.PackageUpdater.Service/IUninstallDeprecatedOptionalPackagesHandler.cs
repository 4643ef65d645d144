/*
 * The state of the update cycle that removes optional packages that the feed no longer lists.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IUninstallDeprecatedOptionalPackagesHandler : IOperationStateHandler
{
}
