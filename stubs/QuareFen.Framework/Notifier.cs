/*
 * Stand-in for the maker's non-UI framework parts the notifier names: its configuration, the
 * module starts it asks for (recorded in the Windows stand-in's log), its log file, the product
 * and process identity, first start-up date, and the contracts its container registers for the
 * analytics client, which carry only what the notifier reads.
 */
using System.Diagnostics;
using MSAppNS;
using QuareFen.Constants;
using QuareFen.Constants.AppInfo;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Modules;

namespace MSAppNS
{
    public static partial class AppConfiguration
    {
        public static bool GA4DebugView { get; set; }

        /// <summary>
        /// Whether the notifier shows its own popups besides the received-files one (the promo).
        /// </summary>
        public static bool CustomNotificationsEnabled { get; set; } = true;

        /// <summary>
        /// How long after a cart is left the reminder falls due: one hour.
        /// </summary>
        public static int PurchaseNotificationDelayInSeconds { get; set; } = 3600;
    }
}

namespace MSAppNS.InstanceRunner
{
    using global::Windows;

    public static partial class Runner
    {
        public static void OpenModule(Modules module) => StandIn.Record($"Launched {module}");

        public static void OpenLocalFileFromNotification(string fullPath, Modules module) => StandIn.Record($"Launched {module} with {fullPath}");
    }
}

namespace QuareFen.Logging
{
}

namespace QuareFen.Wpf
{
    public class MainThreadDispatcher : IDispatcher
    {
    }
}

namespace QuareFen.Constants
{
    public static class MsConnectAppInfoConstants
    {
        public static readonly MsConnectAppInfo SideloadingMobiPDF = new("com.quarefen.windows.mobipdf");
        public static readonly MsConnectAppInfo MicrosoftStoreMobiPDF = new("com.quarefen.windows.store.mobipdf");
    }
}

namespace QuareFen.Windows
{
    public interface IActivationKeyProvider
    {
    }

    public interface IPermileProvider
    {
    }

    public class PermileProvider : IPermileProvider
    {
    }

    public interface IFirstStartUpDateProvider
    {
        int GetDaysSinceFirstStartUp();
    }

    /// <summary>
    /// Whole days since the product first started, as its registry keeps it; 0 before then.
    /// </summary>
    public class FirstStartUpDateProvider(IQuarefenRegistries registries) : IFirstStartUpDateProvider
    {
        public int GetDaysSinceFirstStartUp() => registries.TryReadStartupDate(out DateTime startupDate) ? (DateTime.UtcNow - startupDate).Days : 0;
    }
}

namespace QuareFen.Windows.Diagnostics
{
    public sealed record ProcessIdentification(ProcessType ProcessType, int ProcessId);

    public static class ProcessIdentificationFactory
    {
        public static ProcessIdentification CreateProcessIdentification(ProcessType processType) => new(processType, Environment.ProcessId);
    }
}

namespace MSAppNS.TagManager
{
    public interface ITagManagerSynchronizationInfo
    {
    }

    public class TagManagerSynchronizationInfo : ITagManagerSynchronizationInfo
    {
    }
}

namespace PDF.Monetization.Features
{
    using MSAppNS.AppMode;
    using MSAppNS.MSConnect.Features;

    /// <summary>
    /// The account features that concern the PDF editor.
    /// </summary>
    public class PdfExtraFeatures : IProductRelevantFeatures
    {
        public IEnumerable<string> Features { get; } = [ApplicationMode.PremiumFeature, ApplicationMode.UltimateFeature, ApplicationMode.ConvertFeature, ApplicationMode.FormsFeature];
    }
}

namespace QuareFen.Windows.Network
{
    public class NetworkMonitor
    {
    }
}

namespace QuareFen.Windows.Device
{
    public interface IDeviceInfoLoader
    {
    }

    public class DeviceInfoLoader : IDeviceInfoLoader
    {
    }
}

namespace QuareFen.Monetization.Premium
{
    public interface IPremiumState
    {
    }
}

namespace MSAppNS.AutoUpdate
{
    public interface IUpdateChannel
    {
    }
}

namespace QuareFen.WindowsStore.Campaign
{
    public interface IReferrerProvider
    {
    }

    public class ReferrerProvider : IReferrerProvider
    {
    }

    public class MicrosoftStoreReferrerProvider : IReferrerProvider
    {
    }
}

namespace MSAppNS.Utils.Analytics
{
    public interface IDimensionChannelNameProvider
    {
    }

    public class DimensionChannelNameProvider : IDimensionChannelNameProvider
    {
    }
}
