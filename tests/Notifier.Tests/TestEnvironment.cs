/*
 * Gives the tests their own local data folder (the notifier's settings, tag-manager values and
 * registry file live there) and runs them one at a time, since they share the container's files.
 */
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Notifier.Tests
{
    internal static class TestEnvironment
    {
        [ModuleInitializer]
        internal static void UseOwnDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Notifier.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }
    }
}
