/*
 * Sends a COM exception to telemetry with its HRESULT as uppercase hex, e.g. -2147024891 is sent
 * as 80070005.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QuareFen.Telemetry;

namespace QuareFen.PackageUpdater.Service;

internal static class TelemetryExtensions
{
    public static void SendComException(this ITelemetry telemetry, COMException comException)
    {
        telemetry.SendException(null, comException, null,
            new Dictionary<string, string> { ["HResult"] = comException.HResult.ToString("X") });
    }
}
