/*
 * Contract with a single Launch method that starts the application and returns a bool.
 */
namespace QuareFen.PackageUpdater.Service;

#pragma warning disable CA1040 // Interface has a meaningful name, providing clarity and specificity even if it has no members

/// <summary>
/// Defines functionality for launching an application.
/// </summary>
public interface IAppLauncher
#pragma warning restore CA1040
{
    bool Launch();
}
