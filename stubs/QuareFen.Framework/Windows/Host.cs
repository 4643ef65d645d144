/*
 * Stand-ins for the maker's Windows host layer (QuareFen.Windows): restart registration, the
 * message loop the service host runs on, the process registry and the deployment context.
 */
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Windows.ApplicationModel;

namespace QuareFen.Windows
{
    public interface IApplicationRecoveryAndRestart
    {
        [Flags]
        public enum RestartFlags : uint
        {
            None = 0,
        }

        uint RegisterApplicationRestartMode(string? commandLine, RestartFlags flags);
    }

    /// <summary>
    /// Restart registration is the OS's; here it succeeds and nothing restarts the process.
    /// </summary>
    public class ApplicationRecoveryAndRestart : IApplicationRecoveryAndRestart
    {
        public uint RegisterApplicationRestartMode(string? commandLine, IApplicationRecoveryAndRestart.RestartFlags flags) => 0;
    }

    public interface IWindowsMessageLoop
    {
        event EventHandler<Exception>? UnhandledException;

        void BeginInvoke(Action action);

        void BeginShutdown();

        void Run();
    }

    public interface IWindowsMessageLoopFactory
    {
        IWindowsMessageLoop CreateWindowsMessageLoop();
    }

    public class WindowsMessageLoopFactory : IWindowsMessageLoopFactory
    {
        public IWindowsMessageLoop CreateWindowsMessageLoop() => new WindowsMessageLoop();

        /// <summary>
        /// A queue run on the thread that calls Run; SIGTERM and SIGINT begin its shutdown.
        /// </summary>
        private sealed class WindowsMessageLoop : IWindowsMessageLoop
        {
            private readonly BlockingCollection<Action> queue = new();

            public event EventHandler<Exception>? UnhandledException;

            public void BeginInvoke(Action action) => queue.TryAdd(action);

            public void BeginShutdown() => queue.CompleteAdding();

            public void Run()
            {
                using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Shutdown);
                using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, Shutdown);
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        UnhandledException?.Invoke(this, ex);
                    }
                }
            }

            private void Shutdown(PosixSignalContext context)
            {
                context.Cancel = true;
                BeginShutdown();
            }
        }
    }

    public enum DeploymentType
    {
        Desktop,
        Sideloading,
        Msix,
        MicrosoftStore,
    }

    public static class DeploymentTypeExtensions
    {
        public static bool IsPackage(this DeploymentType deploymentType) => deploymentType != DeploymentType.Desktop;

        public static bool IsDesktop(this DeploymentType deploymentType) => deploymentType == DeploymentType.Desktop;

        public static bool IsSideLoading(this DeploymentType deploymentType) => deploymentType == DeploymentType.Sideloading;

        public static bool IsMicrosoftStore(this DeploymentType deploymentType) => deploymentType == DeploymentType.MicrosoftStore;
    }

    public interface IDeploymentContext
    {
        DeploymentType DeploymentType { get; }
    }

    /// <summary>
    /// A process with a package identity runs from the Store when the Store signed its package, else
    /// from a sideloaded package; without one it is a desktop installation.
    /// </summary>
    public class DeploymentContext : IDeploymentContext
    {
        public DeploymentType DeploymentType => Package.Current switch
        {
            null => DeploymentType.Desktop,
            { SignatureKind: PackageSignatureKind.Store } => DeploymentType.MicrosoftStore,
            _ => DeploymentType.Sideloading,
        };
    }
}

namespace QuareFen.Diagnostics
{
    public interface IProcessRegistry
    {
    }

    public class ProcessRegistry : IProcessRegistry
    {
    }
}

namespace QuareFen.Windows.Protocols
{
    /// <summary>
    /// Builds an activation URI of an app protocol: scheme:action?module=..&amp;pid=..; the
    /// values are escaped when asked.
    /// </summary>
    public class ProtocolUriBuilder(string scheme, string action, bool escapeValues)
    {
        private readonly List<string> query = new();

        public ProtocolUriBuilder SetModule(string module) => Add("module", module);

        public ProtocolUriBuilder SetProcessId(int processId) => Add("pid", processId.ToString());

        public string Build() => $"{scheme}:{action}" + (query.Count > 0 ? "?" + string.Join("&", query) : string.Empty);

        private ProtocolUriBuilder Add(string name, string value)
        {
            query.Add(name + "=" + (escapeValues ? Uri.EscapeDataString(value) : value));
            return this;
        }
    }
}
