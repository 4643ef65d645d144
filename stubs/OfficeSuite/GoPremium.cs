/*
 * Stand-in for the maker's go-premium, trial and promotion dialogs' contracts
 * (MSAppNS.Controls.Dialogs.GoPremium.*, .Trial.*, .FallbackPromo, .GalleTraPromo, .Winback,
 * .PersonalPromo, .EmailConsent, .Welcome, .MsiToMsixMigration, .MultiplePlans,
 * MSAppNS.Controls.SurveyDuringUsage): the features and plans the offers list, and the once-only
 * checks of the startup dialogs. The billing service that would grant a trial is not here, so no
 * trial is available.
 */
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.PersonalPromo;
using MSAppNS.Controls.Dialogs.Trial.TrialConfigProvider;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.WebServices;
using OfficeSuite.TagManager.GoPremium;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.DeviceIdentification;

namespace MSAppNS.Controls.Dialogs
{
    /// <summary>
    /// Which dialogs were already shown, by name, kept in a small file beside the app's data; a
    /// dialog shown once is not offered again.
    /// </summary>
    internal static class DisplayedDialogs
    {
        private static readonly string FilePath = System.IO.Path.Combine(PathConstants.ApplicationDataDirectory, "DisplayedDialogs.json");

        public static Dictionary<string, DateTime> Read()
        {
            return System.IO.File.Exists(FilePath)
                ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, DateTime>>(System.IO.File.ReadAllText(FilePath))
                : new Dictionary<string, DateTime>();
        }

        public static void Mark(string name, DateTime utcTime)
        {
            var displayed = Read();
            displayed[name] = utcTime;
            System.IO.Directory.CreateDirectory(PathConstants.ApplicationDataDirectory);
            System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(displayed));
        }
    }

    /// <summary>
    /// The source names a sign-in that has to happen is reported under.
    /// </summary>
    public static class MandatoryLoginSourceValue
    {
        public const string AfterPurchase = "AfterPurchase";
    }
}

namespace MSAppNS.Controls.Dialogs.GoPremium
{
    /// <summary>
    /// The go-premium offer at start is shown once.
    /// </summary>
    public class GoPremiumAdmission(GoPremiumConfiguration configuration)
    {
        private const string Name = "GoPremium";

        public bool ShouldDisplay() => configuration != null && !DisplayedDialogs.Read().ContainsKey(Name);

        public Task MarkAsDisplayed()
        {
            DisplayedDialogs.Mark(Name, DateTime.UtcNow);
            return Task.CompletedTask;
        }
    }
}

namespace MSAppNS.Controls.Dialogs.GoPremium.Features
{
    public interface IGeneralPremiumFeatures
    {
        IEnumerable<FeatureViewModel> GetFeatures();
    }

    /// <summary>
    /// A feature row of an offer; the name is a resource key the view resolves.
    /// </summary>
    public class FeatureViewModel(string nameResourceKey)
    {
        public string NameResourceKey { get; } = nameResourceKey;
    }

    /// <summary>
    /// An offered plan: the in-app product bought, and whether it starts with a trial.
    /// </summary>
    public class PlanInfo(string inApp, bool isTrialAvailable)
    {
        public string InApp { get; } = inApp;

        public bool IsTrialAvailable { get; } = isTrialAvailable;
    }

    /// <summary>
    /// The plans an offer dialog lists.
    /// </summary>
    public class PlansInfos(PlanInfo ultimate, PlanInfo premium, PlanInfo oneOff, PlanInfo ultimateAlternative = null, PlanInfo premiumAlternative = null)
    {
        public PlanInfo Ultimate { get; } = ultimate;

        public PlanInfo Premium { get; } = premium;

        public PlanInfo OneOff { get; } = oneOff;
    }
}

namespace MSAppNS.Controls.Dialogs.Trial.TrialAvailability
{
    public interface ITrialAvailability
    {
        bool IsTrialAvailable { get; }

        bool CanStartTrial(string inApp);
    }

    public interface ITrialAvailabilityCache
    {
    }

    public class TrialAvailabilityCache : ITrialAvailabilityCache
    {
    }

    /// <summary>
    /// Trial availability for the installer build: a trial is available only when the trial
    /// configuration enables it and some offered product has one. The products with a trial come
    /// from the billing service, which is not here and grants none.
    /// </summary>
    public class WpfTrialAvailability : ITrialAvailability
    {
        private readonly ITrialConfigurationProvider trialConfig;
        private readonly IInApps inAppsProvider;
        private List<string> inAppsWithTrial;

        public WpfTrialAvailability(ITrialConfigurationProvider trialConfig, IMSConnectService msConnectService, ICheckoutService checkoutService,
            IApplicationMode applicationMode, ITrialAvailabilityCache trialAvailabilityCache, IDispatcher dispatcher, ILogger logger,
            IInApps inAppsProvider, IPersonalPromoAdmission personalPromoAdmission, IPersonalPromoMonitoring personalPromoMonitoring,
            IDeviceIdService deviceIdService)
        {
            this.trialConfig = trialConfig;
            this.inAppsProvider = inAppsProvider;
        }

        public bool IsTrialAvailable => trialConfig.IsTrialEnabled && InAppsWithTrial.Count > 0;

        public bool CanStartTrial(string inApp) => IsTrialAvailable && InAppsWithTrial.Contains(inApp);

        /// <summary>
        /// The offered products that have a trial, asked once.
        /// </summary>
        private List<string> InAppsWithTrial => inAppsWithTrial ??= GetInAppsWithTrial(inAppsProvider.InApps()).GetAwaiter().GetResult();

        protected virtual Task<List<string>> GetInAppsWithTrial(IEnumerable<string> inApps) => Task.FromResult(new List<string>());
    }
}

namespace MSAppNS.Controls.Dialogs.PersonalPromo
{
    public interface IPersonalPromoMonitoring
    {
    }

    public class PersonalPromoMonitoring : IPersonalPromoMonitoring
    {
    }
}

namespace MSAppNS.Controls.Dialogs.FallbackPromo
{
    public interface IFallbackPromoAvailability
    {
        bool IsFallbackOfferAvailable { get; }
    }

    /// <summary>
    /// A cart left unpaid is followed by the fallback offer when the configuration enables it.
    /// </summary>
    public class FallbackPromoAvailability(MSAppNS.TagManager.Providers.FallbackPromo.IFallbackOfferConfigProvider configProvider) : IFallbackPromoAvailability
    {
        public bool IsFallbackOfferAvailable => configProvider.GetFallbackOfferConfiguration().IsEnabled;
    }
}

namespace MSAppNS.Controls.Dialogs.GalleTraPromo
{
    /// <summary>
    /// The products a loyalty promo gives for free.
    /// </summary>
    public interface ILoyaltyPromoProductPremiumFeatures
    {
    }
}

namespace MSAppNS.Controls.Dialogs.Winback
{
    /// <summary>
    /// Whether a lapsed subscriber is offered to come back, and at what discount.
    /// </summary>
    public interface IWinbackAdmission
    {
        bool IsInWinback { get; }
    }
}

namespace MSAppNS.Controls.Dialogs.EmailConsent
{
    /// <summary>
    /// Asks for the user's consent to e-mails, when it is due.
    /// </summary>
    public interface IEmailConsentDialogProvider
    {
        Task ExecuteEmailConsent();
    }
}

namespace MSAppNS.Controls.Dialogs.Welcome
{
    /// <summary>
    /// The welcome dialog: it shows and is closed by the user.
    /// </summary>
    public class WelcomeDialogViewModel : MSAppNS.DialogServices.DialogAware
    {
        public System.Windows.Input.ICommand CloseCommand => new Prism.Commands.DelegateCommand(() => RaiseRequestClose(null));
    }

    /// <summary>
    /// The welcome dialog is shown once.
    /// </summary>
    public class WelcomeDialogPermissionChecker
    {
        private const string Name = "Welcome";

        public bool ShouldDisplay() => !DisplayedDialogs.Read().ContainsKey(Name);

        public void MarkAsDisplayed() => DisplayedDialogs.Mark(Name, DateTime.UtcNow);
    }
}

namespace MSAppNS.Controls.Dialogs.MsiToMsixMigration
{
    public interface IMsiInstallationChecker
    {
    }

    /// <summary>
    /// Decides whether the dialog that removes the old installer (MSI) build is due. No MSI build
    /// is installed beside this one here (the Windows stand-in records none), so it never is.
    /// </summary>
    public class MsiCleanupDialogPermissionChecker
    {
        private const string Name = "MsiCleanup";

        public bool ShouldDisplay() => false;

        public void MarkAsDisplayed() => DisplayedDialogs.Mark(Name, DateTime.UtcNow);
    }
}


namespace MSAppNS.Controls.SurveyDuringUsage
{
    public interface ISurveyDuringUsageDisplayManager
    {
    }

    /// <summary>
    /// The in-use survey, switched off.
    /// </summary>
    public class DisabledSurveyDuringUsageDisplayManager : ISurveyDuringUsageDisplayManager
    {
    }
}
