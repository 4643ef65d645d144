/*
 * Stand-ins for the maker's package helpers (QuareFen.Windows, QuareFen.Windows.Diagnostics,
 * QuareFen.Windows.Appx): the update feed address from the host's settings, the processes that
 * block a package shutdown, and the Windows 10 shortcut polyfill, which has nothing to do off
 * Windows 10.
 */
using System.Diagnostics;
using QuareFen.Core.Configuration;
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Windows
{
    public interface IUpdateUriProvider
    {
        Uri GetUpdateUri(string applicationName);
    }

    /// <summary>
    /// The feed is the folder that UpdateSettings:UpdateUri names; each application has its
    /// NAME.appinstaller in it.
    /// </summary>
    public class UpdateUriProvider(IReadOnlyConfiguration configuration) : IUpdateUriProvider
    {
        public Uri GetUpdateUri(string applicationName) => new(new Uri(configuration["UpdateSettings:UpdateUri"]!), $"{applicationName}.appinstaller");
    }
}

namespace QuareFen.Windows.Diagnostics
{
    public interface ICriticalProcesses
    {
        IEnumerable<string> GetRunning();
    }

    public class CriticalProcesses(params string[] processNames) : ICriticalProcesses
    {
        public IEnumerable<string> GetRunning() => processNames.Where(name => Process.GetProcessesByName(name).Length > 0).ToList();
    }
}

namespace QuareFen.Windows.Appx
{
    public class Windows10PackageShortcutsPolyfill(ILogger logger)
    {
        public Task EnableAppxDesktopShortcutsAsync(CancellationToken cancellationToken)
        {
            logger.LogInfo($"Windows10PackageShortcutsPolyfill: not Windows 10 ({Environment.OSVersion}), nothing to enable.");
            return Task.CompletedTask;
        }
    }
}
