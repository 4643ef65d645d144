/*
 * Names a dependency package that a manifest needs and the .appinstaller file does not list.
 */
namespace QuareFen.Packages;

public class DependencyPackageMissingFromAppInstallerEventArgs(string name, string publisher) : EventArgs
{
    public string Name { get; } = name;

    public string Publisher { get; } = publisher;
}
