/*
 * Gives the tests their own local data folder (where the Windows stand-in keeps its package
 * catalogue and log, and the connection its received promotions), a fresh shared settings file
 * per test, and the lines the Windows stand-in has logged since a point; the tests run one at a
 * time, since they share that log and the received promotions.
 */
using System.Runtime.CompilerServices;
using OfficeSuite.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Notifications.Tests
{
    internal static class TestEnvironment
    {
        [ModuleInitializer]
        internal static void UseOwnDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Notifications.Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }

        public static SharedSettingsRepository NewSettings() => new(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json"));

        public static int LogLength => File.Exists(Windows.StandIn.LogFile) ? File.ReadAllLines(Windows.StandIn.LogFile).Length : 0;

        public static string[] LogSince(int length) => File.Exists(Windows.StandIn.LogFile) ? File.ReadAllLines(Windows.StandIn.LogFile).Skip(length).ToArray() : [];
    }
}
