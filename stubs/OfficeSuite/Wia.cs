/*
 * Stand-in for the Windows image acquisition devices (WIA) the editor scans with. The host has no
 * scanner, so the device list is empty; a device scans pages into image files of a folder.
 */
namespace WIA
{
    public class DeviceManager
    {
        public IReadOnlyList<DeviceInfo> DeviceInfos { get; } = Array.Empty<DeviceInfo>();
    }

    public abstract class DeviceInfo
    {
        public abstract string Name { get; }

        /// <summary>
        /// Scans every page in the feeder into the folder and returns the image files in page order.
        /// </summary>
        public abstract Task<IReadOnlyList<string>> ScanAsync(string folder, CancellationToken cancellationToken);
    }
}
