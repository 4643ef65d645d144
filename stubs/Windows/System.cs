/*
 * Stand-in for Windows.System: processor architectures, and a launcher that records the URI it
 * would activate.
 */
using Windows.Foundation;

namespace Windows.System
{
    public enum ProcessorArchitecture
    {
        X86 = 0,
        Arm = 5,
        X64 = 9,
        Neutral = 11,
        Arm64 = 12,
        Unknown = 65535,
    }

    public static class Launcher
    {
        public static IAsyncOperation<bool> LaunchUriAsync(Uri uri)
        {
            return new AsyncOperation<bool, object>(_ =>
            {
                StandIn.Record($"Launched {uri}");
                return Task.FromResult(true);
            });
        }
    }
}
