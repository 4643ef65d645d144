/*
 * Stand-in for the maker's Microsoft Store layer (MSAppNS.WindowsStore.*) and the Store's purchase
 * API (Windows.Services.Store): the Store is a host, so no add-on is priced with a trial and a
 * purchase request ends not purchased; the package is never the one-off edition's.
 */
using System.Windows.Input;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt;
using Prism.Commands;
using Prism.Mvvm;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using Windows.Services.Store;

namespace Windows.Services.Store
{
    public enum StorePurchaseStatus
    {
        Succeeded,
        NotPurchased,
    }
}

namespace MSAppNS.WindowsStore
{
    /// <summary>
    /// The Store's purchase request.
    /// </summary>
    public interface IMicrosoftStore
    {
        Task<StorePurchaseStatus> RequestPurchaseAsync(string inApp);
    }

    public class MicrosoftStore : IMicrosoftStore
    {
        public Task<StorePurchaseStatus> RequestPurchaseAsync(string inApp) => Task.FromResult(StorePurchaseStatus.NotPurchased);
    }

    /// <summary>
    /// Tells whether the running package belongs to one of the given package families; an
    /// unpackaged run belongs to none.
    /// </summary>
    public class UwpPackageIdentifier(IEnumerable<string> packageFamilyNames)
    {
        public bool Detect() => Environment.GetEnvironmentVariable("PACKAGE_FAMILY_NAME") is { Length: > 0 } name && packageFamilyNames.Contains(name);
    }
}

namespace MSAppNS.WindowsStore.InApps
{
    public interface IUwpInAppIdsProvider
    {
        string OneOffStoreProductId { get; }

        IEnumerable<string> SupportedInAppIds { get; }
    }
}

namespace MSAppNS.WindowsStore.SubscriptionFeaturesProvider
{
    public interface IInAppDefaultFeatures
    {
        IEnumerable<string> Features { get; }
    }
}

namespace MSAppNS.WindowsStore.Uet
{
    /// <summary>
    /// Conversion tracking for the Store build; the stand-in records nothing.
    /// </summary>
    public interface IUetTracker
    {
    }

    public class UetTracker(ILogger logger) : IUetTracker
    {
    }

    public sealed record UetProductConfiguration(string TagId);

    public static class UetProductConfigurations
    {
        public static UetProductConfiguration MobiPdf { get; } = new("mobipdf");

        public static UetProductConfiguration MobiPdfTest { get; } = new("mobipdf-test");
    }
}

namespace MSAppNS.WindowsStore.GoPremiumUWP.GoPremiumUWPPrompt
{
    public sealed record UwpUpgradeResult(StorePurchaseStatus StorePurchaseStatus, UwpPaymentData PaymentData);

    public sealed record UwpPaymentData(bool SavePaymentResult);

    /// <summary>
    /// Buys an add-on through the Store.
    /// </summary>
    public class UwpUpgrader(IMicrosoftStore store)
    {
        public async Task<UwpUpgradeResult> Upgrade(string inApp, string clickedBy)
        {
            var status = await store.RequestPurchaseAsync(inApp);
            return new UwpUpgradeResult(status, new UwpPaymentData(false));
        }
    }

    /// <summary>
    /// The Store build's upgrade: the premium offer is the purchase of the first subscription
    /// add-on through the Store; with none known, a purchase of nothing, which ends not purchased.
    /// </summary>
    public class UwpUpgraderViewModel(UwpUpgrader upgrader, MSAppNS.WindowsStore.InApps.IUwpInAppIdsProvider inAppIds) : MSAppNS.MSConnect.Upgrade.IUpgrader
    {
        public ICommand GoPremiumCommand => new DelegateCommand(() => ShowPremiumOffers(false, "GoPremium", null));

        public Task ShowPremiumOffers(bool isAutoPrompted, string clickedBy, GA4UserFlowData userFlowData) =>
            upgrader.Upgrade(inAppIds.SupportedInAppIds.FirstOrDefault(), clickedBy);
    }

    /// <summary>
    /// The Store's trials come with its add-ons; the stand-in Store grants none.
    /// </summary>
    public class UwpTrialAvailability : ITrialAvailability
    {
        public bool IsTrialAvailable => false;

        public bool CanStartTrial(string inApp) => false;
    }

    /// <summary>
    /// A plan of the Store: its add-on and the trial the Store gives with it.
    /// </summary>
    public class UwpPdfExtraPlanInfo(string inApp, bool isTrialAvailable, int trialDurationMicrosoftStore, string trialPeriodMicrosoftStore)
    {
        public string InApp { get; } = inApp;

        public bool IsTrialAvailable { get; } = isTrialAvailable;

        public int TrialDurationMicrosoftStore { get; } = trialDurationMicrosoftStore;

        public string TrialPeriodMicrosoftStore { get; } = trialPeriodMicrosoftStore;
    }

    /// <summary>
    /// The wizard step listing the premium features and offering the plans it is handed. Picking a
    /// plan buys its add-on through the Store (the one-off too, unless the step leads to a step of
    /// its own for it); a purchase that went through moves to the trial or purchase outcome, and
    /// any other answer leaves the step as it is.
    /// </summary>
    public abstract class UwpFeaturesViewModelBase(IStepTransition stepTransition, IGeneralPremiumFeatures generalPremiumFeatures, PlansInfos plansInfos,
        ITrialAvailability trialAvailability, IGA4Analytics ga4Analytics, ILogger logger, string clickedBy, GA4UserFlowData userFlowData, UwpUpgrader upgrader,
        string dialogTypeFormat, IMSConnectService msConnectService) : BindableBase, IWizardStep
    {
        protected readonly IStepTransition stepTransition = stepTransition;
        protected readonly string clickedBy = clickedBy;

        public virtual string Id => "Features";

        public IEnumerable<FeatureViewModel> Features { get; } = generalPremiumFeatures.GetFeatures();

        public PlansInfos Plans { get; } = plansInfos;

        public ICommand PickPlanCommand => new DelegateCommand<PlanInfo>(plan =>
        {
            if (plan == Plans.OneOff)
                PickOneOff(plan);
            else
                Buy(plan);
        });

        protected virtual void PickOneOff(PlanInfo oneOff) => Buy(oneOff);

        private async void Buy(PlanInfo plan)
        {
            ga4Analytics.TrackPremiumClicked(userFlowData, plan.IsTrialAvailable);
            var result = await upgrader.Upgrade(plan.InApp, clickedBy);
            if (result.StorePurchaseStatus == StorePurchaseStatus.Succeeded)
                stepTransition.GoToState(plan.IsTrialAvailable ? "TrialStarted" : "UwpPurchaseSucceeded");
        }
    }

    /// <summary>
    /// The wizard step offering the one-off plan; Continue buys it.
    /// </summary>
    public abstract class OneOffPlanViewModelBase : BindableBase, IWizardStep
    {
        private bool isBusy;
        protected readonly IStepTransition stepTransition;
        protected readonly IGA4Analytics ga4Analytics;
        protected readonly string clickedBy;
        protected readonly GA4UserFlowData userFlowData;

        protected OneOffPlanViewModelBase(IStepTransition stepTransition, UwpPdfExtraPlanInfo oneOff, IGA4Analytics ga4Analytics, string clickedBy, GA4UserFlowData userFlowData)
        {
            this.stepTransition = stepTransition;
            OneOff = oneOff;
            this.ga4Analytics = ga4Analytics;
            this.clickedBy = clickedBy;
            this.userFlowData = userFlowData;
            ContinueCommand = new DelegateCommand(Continue);
        }

        public string Id => "OneOffPlan";

        public UwpPdfExtraPlanInfo OneOff { get; }

        public abstract int NumberOfAccounts { get; }

        public abstract string PlanDisplayName { get; }

        public ICommand ContinueCommand { get; }

        public bool IsBusy
        {
            get => isBusy;
            protected set => SetProperty(ref isBusy, value);
        }

        protected abstract void Continue();
    }
}

namespace MSAppNS.WindowsStore.GoPremiumUWP.UwpPurchase
{
    /// <summary>
    /// The wizard step telling that the Store purchase went through.
    /// </summary>
    public class UwpPurchaseSucceededViewModel(IStepTransition stepTransition, object arguments) : BindableBase, IWizardStep
    {
        public string Id => "UwpPurchaseSucceeded";

        public ICommand CloseCommand { get; } = new DelegateCommand(stepTransition.Finish);
    }
}

namespace MSAppNS.WindowsStore.GoPremiumUWP.UwpTrial
{
    /// <summary>
    /// The wizard step telling that the Store trial started.
    /// </summary>
    public class UwpTrialStartedViewModel(IStepTransition stepTransition, object arguments) : BindableBase, IWizardStep
    {
        public string Id => "TrialStarted";

        public ICommand CloseCommand { get; } = new DelegateCommand(stepTransition.Finish);
    }
}
