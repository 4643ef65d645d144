/*
 * Stand-in for the maker's banners (MSAppNS.Banderols.UI, MSAppNS.WindowsStore.Banderols): the
 * strip of banners over the document, kept in the order of a name comparer that products extend;
 * the framework's own banner is the upgrade offer shown to a free user.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Threading;
using MSAppNS.Account;
using MSAppNS.AppMode;
using MSAppNS.AutoUpdate;
using MSAppNS.Banderols.UI.UpdateBanderol;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Controls.Dialogs.Winback;
using MSAppNS.DialogServices;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.TagManager.Providers.ViewMode;
using MSAppNS.Utils.Analytics;
using Prism.Commands;
using Prism.Mvvm;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;

namespace MSAppNS.Banderols.UI
{
    public abstract class BanderolViewModel : BindableBase
    {
    }

    /// <summary>
    /// The framework's offer to a free user; it opens the plans.
    /// </summary>
    public class UpgradeBanderolViewModel(IUpgrader upgrader) : BanderolViewModel
    {
        public ICommand UpgradeCommand { get; } = new DelegateCommand(() => upgrader.ShowPremiumOffers(false, "Banderol", new GA4UserFlowData("banderol", TriggeredBySource.Default)));
    }

    /// <summary>
    /// Told each time the banners change.
    /// </summary>
    public class BanderolChangedNotification
    {
        public static event EventHandler<IReadOnlyCollection<BanderolViewModel>> Sent;

        public void Send(IReadOnlyCollection<BanderolViewModel> banderols) => Sent?.Invoke(this, banderols);
    }

    public interface IBanderolsViewModel
    {
    }

    /// <summary>
    /// The banners, each inserted at its place in the comparer's order.
    /// </summary>
    public abstract class BanderolsViewModel : BindableBase, IBanderolsViewModel
    {
        protected readonly ApplicationMode applicationMode;
        private readonly IUpgrader upgrader;
        private readonly IViewModeConfigurationProvider viewModeConfigProvider;

        protected BanderolsViewModel(Dispatcher dispatcher, ApplicationMode applicationMode, IUpgrader upgrader, IViewModeConfigurationProvider viewModeConfigProvider)
        {
            this.applicationMode = applicationMode;
            this.upgrader = upgrader;
            this.viewModeConfigProvider = viewModeConfigProvider;
            Banderols = new SortedBanderols(this);
            applicationMode.ModeChanged += (_, _) => dispatcher.InvokeAsync(RefreshUpgradeBanderol);
        }

        public ObservableCollection<BanderolViewModel> Banderols { get; }

        protected virtual BanderolNameComparer GetComparer() => new();

        protected virtual bool ShouldShowUpgradeBanderol() => applicationMode.CanUpgrade && !viewModeConfigProvider.GetViewModeConfig().HideOffers;

        protected void RemoveBanderolCore<T>() where T : BanderolViewModel => RemoveBanderolCore(typeof(T));

        protected void RemoveBanderolCore(Type banderolType)
        {
            foreach (var banderol in Banderols.Where(banderolType.IsInstanceOfType).ToList())
                Banderols.Remove(banderol);
        }

        /// <summary>
        /// Shows the upgrade offer or takes it away; the derived models call it once they are set up.
        /// </summary>
        protected void RefreshUpgradeBanderol()
        {
            RemoveBanderolCore<UpgradeBanderolViewModel>();
            if (ShouldShowUpgradeBanderol())
                Banderols.Add(new UpgradeBanderolViewModel(upgrader));
        }

        private sealed class SortedBanderols(BanderolsViewModel owner) : ObservableCollection<BanderolViewModel>
        {
            protected override void InsertItem(int index, BanderolViewModel item)
            {
                var comparer = owner.GetComparer();
                index = 0;
                while (index < Count && comparer.Compare(this[index], item) <= 0)
                    index++;

                base.InsertItem(index, item);
            }
        }
    }

    /// <summary>
    /// The installer build's banners; the upgrade offer is left out while a win-back offer runs,
    /// when the product handles win-back.
    /// </summary>
    public class WpfBanderolsViewModel : BanderolsViewModel
    {
        private readonly IWinbackAdmission winbackAdmission;
        private readonly Func<BanderolChangedNotification> banderolChangedNotificationFactory;

        public WpfBanderolsViewModel(Dispatcher dispatcher, ApplicationMode applicationMode, IOfficeSuiteUrlBuilder urlBuilder, IManageAccount manageAccount, IAppInfo appInfo,
            IMSConnectService msConnectService, ITrialAvailability trialAvailability, IUpgrader upgrader, IInApps inAppsProvider, IViewModeConfigurationProvider viewModeConfigProvider,
            IDialogsService dialogService, Func<BanderolChangedNotification> banderolChangedNotificationFactory, OfficeSuite.Settings.ISharedSettingsRepository sharedSettingsRepository,
            IUpdateChannelStore updateChannelStore, TrialDurationGetter trialDurationGetter, IGA4Analytics analytics, IWinbackAdmission winbackAdmission, IDateTimeProvider dateTimeProvider)
            : base(dispatcher, applicationMode, upgrader, viewModeConfigProvider)
        {
            this.winbackAdmission = winbackAdmission;
            this.banderolChangedNotificationFactory = banderolChangedNotificationFactory;
            Banderols.CollectionChanged += (_, _) => banderolChangedNotificationFactory().Send(Banderols);
            RefreshUpgradeBanderol();
        }

        protected virtual bool ShouldHandleWinbackMode() => true;

        protected override bool ShouldShowUpgradeBanderol() => base.ShouldShowUpgradeBanderol() && !(ShouldHandleWinbackMode() && winbackAdmission.IsInWinback);
    }
}

namespace MSAppNS.Banderols.UI.UpdateBanderol
{
    using MSAppNS.Banderols.UI;

    /// <summary>
    /// Orders banners by the place their type has in banderolsOrder; unknown types go last.
    /// </summary>
    public class BanderolNameComparer : IComparer<BanderolViewModel>
    {
        protected static readonly Dictionary<Type, int> banderolsOrder = new() { [typeof(UpgradeBanderolViewModel)] = 1 };

        public int Compare(BanderolViewModel x, BanderolViewModel y) => OrderOf(x).CompareTo(OrderOf(y));

        private static int OrderOf(BanderolViewModel banderol) => banderolsOrder.TryGetValue(banderol.GetType(), out int order) ? order : int.MaxValue;
    }
}

namespace MSAppNS.WindowsStore.Banderols
{
    using MSAppNS.Banderols.UI;

    /// <summary>
    /// The Store build's banners.
    /// </summary>
    public class UwpBanderolsViewModel : BanderolsViewModel
    {
        public UwpBanderolsViewModel(Dispatcher dispatcher, ApplicationMode applicationMode, IUpgrader upgrader, IViewModeConfigurationProvider viewModeConfigProvider)
            : base(dispatcher, applicationMode, upgrader, viewModeConfigProvider)
        {
            RefreshUpgradeBanderol();
        }
    }
}
