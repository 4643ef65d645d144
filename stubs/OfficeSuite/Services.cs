/*
 * Stand-in for the maker's smaller service contracts the editor names: locked features, account
 * management, promotions, view mode and onboarding, save and plan configurations, partners and
 * the rate service. The promotions and rate servers are hosts: they offer nothing here.
 */
using System.Windows;
using MSAppNS.PostLoadActions;
using MSAppNS.Utils.Analytics;

namespace MSAppNS.LockedFeatures
{
    public sealed record LockedFeatureResult(bool IsDisplayed, bool Continue);

    public class LockedFeatureViewModel(string featureId)
    {
        public string FeatureId { get; } = featureId;
    }

    /// <summary>
    /// A prompt the user may leave by going on with the feature.
    /// </summary>
    public interface IContinuable
    {
        bool IsContinued { get; }
    }

    public interface ILockedFeatureDialogService
    {
        LockedFeatureResult ShowLockedFeatureDialogIfNeeded(string featureId, Window owner, TriggeredBySource triggeredBy);
    }

    public interface ILockedFeatureDialogFactory
    {
        TileWindow Create(LockedFeatureViewModel lockedFeature, TriggeredBySource triggeredBy = TriggeredBySource.LockedFeature);
    }
}

namespace MSAppNS.Account
{
    public interface IManageAccount
    {
    }

    public class ManageAccount : IManageAccount
    {
    }
}

namespace MSAppNS.Promotions
{
    public interface IPromotionsSettingsService
    {
        bool ReceivePromotions { get; set; }
    }

    /// <summary>
    /// The user's choice to receive promotions, for this run.
    /// </summary>
    public class PromotionsSettingsService : IPromotionsSettingsService
    {
        public bool ReceivePromotions { get; set; } = true;
    }

    /// <summary>
    /// Downloads the promotions of the Store build before they show; the promotions server is not
    /// reached here, so there are none.
    /// </summary>
    public class DownloadPromotionsAction : IAction
    {
        public Task<bool> ExcecuteAsync(CancellationToken token) => Task.FromResult(false);
    }
}

namespace MSAppNS.Promotions.UI
{
    public interface IPromotionsPanelViewModel
    {
        Task<bool> LoadAndShowAsync(string fourLetterISOLanguageName, CancellationToken token);
    }

    /// <summary>
    /// The promotions panel; with no promotions server there is nothing to show.
    /// </summary>
    public class PromotionsPanelViewModel : IPromotionsPanelViewModel
    {
        public Task<bool> LoadAndShowAsync(string fourLetterISOLanguageName, CancellationToken token) => Task.FromResult(false);
    }

    /// <summary>
    /// Promotions show at most once in a run.
    /// </summary>
    public class PromotionsAdmission
    {
        private static bool displayed;

        public bool ShouldDisplay() => !displayed;

        public void MarkAsDisplayed() => displayed = true;
    }
}

namespace MSAppNS.TagManager.Providers.ViewMode
{
    public sealed record ViewModeConfiguration(bool HideOffers);

    public interface IViewModeConfigurationProvider
    {
        ViewModeConfiguration GetViewModeConfig();
    }

    public interface IOnboardingConfigurationProvider
    {
    }

    public class DisabledOnboardingConfigProvider : IOnboardingConfigurationProvider
    {
    }
}

namespace MSAppNS.AppMode.ViewModeConfigProvider
{
    using MSAppNS.TagManager.Providers.ViewMode;

    /// <summary>
    /// No view mode: offers are shown.
    /// </summary>
    public class DisabledViewModeConfigProvider : IViewModeConfigurationProvider
    {
        public ViewModeConfiguration GetViewModeConfig() => new(false);
    }
}

namespace MSAppNS.TagManager.Providers.Save
{
    public interface ISaveConfigurationProvider
    {
    }

    public class DefaultSaveConfigurationProvider : ISaveConfigurationProvider
    {
    }
}

namespace MSAppNS.TagManager.Providers.MonetizationPlans
{
    public interface IMultiplePlansConfigProvider
    {
    }

    public class DisabledMultiplePlansConfigProvider : IMultiplePlansConfigProvider
    {
    }
}

namespace MSAppNS.Partners
{
    /// <summary>
    /// The discount of the partner the app came with, if any.
    /// </summary>
    public class PartnerDiscount(IPartnerProvider partnerProvider)
    {
    }
}

namespace MSAppNS.Partners.EvdeRel
{
    public interface ISmartPassUrl
    {
    }
}

namespace MSAppNS.RateService
{
    public interface IRateProductService
    {
    }
}

namespace MSAppNS.Utils.ProductName
{
    public interface IProductNameProvider
    {
    }

    public class PdfEditorProductNameProvider : IProductNameProvider
    {
    }
}

namespace MSAppNS.AutoUpdate
{
    public interface IPackageUpdateStatusProvider
    {
    }

    public class PackageUpdateStatusProvider : IPackageUpdateStatusProvider
    {
    }

    public interface IUpdateMessages
    {
    }

    public interface IServiceLauncher
    {
    }

    /// <summary>
    /// Starts the updater, an executable beside the app.
    /// </summary>
    public class WpfServiceLauncher(QuareFen.Core.Contracts.Interfaces.ILogger logger, string executableName) : IServiceLauncher
    {
    }
}
