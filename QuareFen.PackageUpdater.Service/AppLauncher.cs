/*
 * Launches the app by activating a protocol URI made from the Product:ProtocolHandler setting plus
 * a colon. It blocks until Windows reports whether the launch succeeded.
 */
using System;
using QuareFen.Core.Configuration;

namespace QuareFen.PackageUpdater.Service;

internal class AppLauncher : IAppLauncher
{
    private readonly IReadOnlyConfiguration configuration;

    public AppLauncher(IReadOnlyConfiguration configuration)
    {
        this.configuration = configuration;
    }
    
    public bool Launch()
    {
        return global::Windows.System.Launcher.LaunchUriAsync(new Uri(configuration["Product:ProtocolHandler"] +
            ":")).GetAwaiter().GetResult();
    }
}
