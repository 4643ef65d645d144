/*
 * Stand-in for the maker's application mode and account connection (MSAppNS.AppMode,
 * QuareFen.MSConnect, OfficeSuite.MSConnect.Data): the mode follows the verified purchase, which
 * the account service never has here, so the user stays signed out, free and without a trial.
 */
using MSAppNS.AppMode;
using OfficeSuite.MSConnect.Data;
using QuareFen.MSConnect.Services;

namespace OfficeSuite.MSConnect.Data
{
    public sealed record UserBenefits(Dictionary<string, string> Features);

    public sealed record ExpiringSubscription(long ExpirationTime, bool? InTrialPeriod, int NumAccounts, bool HasVariableAccounts, UserBenefits UserBenefitsAfterExpiration);

    public sealed record ExpiredSubscription(long ExpirationTime, bool? WasInTrialPeriod, int NumAccounts, bool HasVariableAccounts);

    /// <summary>
    /// What the account holds: the features bought, whether in a trial, and its subscriptions.
    /// </summary>
    public sealed record Purchase(IReadOnlyCollection<string> Features, bool InTrial, IReadOnlyList<ExpiringSubscription> ExpiringSubscriptions, IReadOnlyList<ExpiredSubscription> ExpiredSubscriptions)
    {
        public static Purchase None { get; } = new([], false, [], []);
    }
}

namespace MSAppNS.AppMode
{
    /// <summary>
    /// The features one mode gives.
    /// </summary>
    public sealed record ApplicationModeState(bool IsPremium, bool IsUltimate, bool InTrial, bool IsPdfConvertSupported, bool IsEditFormsPdfSupported, bool CanUpgradeSubscription)
    {
        public bool IsFree => !IsPremium;

        public bool CanUpgrade => !IsUltimate;
    }

    public sealed class ApplicationModeChangedEventArgs(ApplicationModeState oldMode, ApplicationModeState newMode) : EventArgs
    {
        public ApplicationModeState OldMode { get; } = oldMode;

        public ApplicationModeState NewMode { get; } = newMode;
    }

    /// <summary>
    /// The user's mode, worked out from the verified purchase by the premium, ultimate, convert and
    /// forms features; ModeChanged is raised when it changes.
    /// </summary>
    public class ApplicationMode : IApplicationMode
    {
        public const string PremiumFeature = "OSP-W-PDF-EXTRA";
        public const string UltimateFeature = "OSP-W-PDF-EXTRA-ULTIMATE";
        public const string ConvertFeature = "OSP-W-PDF-EXTRA-CONVERT";
        public const string FormsFeature = "OSP-W-PDF-EXTRA-FORMS";

        private static readonly IReadOnlyDictionary<string, IEnumerable<string>> NoUpgrades = new Dictionary<string, IEnumerable<string>>();

        public event EventHandler<ApplicationModeChangedEventArgs> ModeChanged;

        public ApplicationModeState State { get; private set; } = From(Purchase.None, NoUpgrades);

        public Purchase Purchase { get; } = Purchase.None;

        public IReadOnlyDictionary<string, IEnumerable<string>> UpgradableSubscriptionIds { get; private set; } = NoUpgrades;

        public bool IsPremium => State.IsPremium;

        public bool IsFree => State.IsFree;

        public bool IsUltimate => State.IsUltimate;

        public bool InTrial => State.InTrial;

        public bool CanUpgrade => State.CanUpgrade;

        public bool CanUpgradeSubscription => State.CanUpgradeSubscription;

        public bool IsPdfConvertSupported => State.IsPdfConvertSupported;

        public bool IsEditFormsPdfSupported => State.IsEditFormsPdfSupported;

        /// <summary>
        /// A free user whose last subscription was a trial that ran out.
        /// </summary>
        public bool IsTrialWithoutCardExpiredSubscription => IsFree && Purchase.ExpiredSubscriptions.Any(s => s.WasInTrialPeriod == true);

        public virtual bool IsNonConvertingUser() => IsFree && Purchase.ExpiredSubscriptions.Count == 0;

        public void UpdateUpgradableSubscriptionIds(IReadOnlyDictionary<string, IEnumerable<string>> upgradableSubscriptionIds)
        {
            UpgradableSubscriptionIds = upgradableSubscriptionIds ?? NoUpgrades;
            SetState(From(Purchase, UpgradableSubscriptionIds));
        }

        private void SetState(ApplicationModeState newState)
        {
            var oldState = State;
            State = newState;
            if (oldState != newState)
                ModeChanged?.Invoke(this, new ApplicationModeChangedEventArgs(oldState, newState));
        }

        private static ApplicationModeState From(Purchase purchase, IReadOnlyDictionary<string, IEnumerable<string>> upgradable)
        {
            bool ultimate = purchase.Features.Contains(UltimateFeature);
            bool premium = ultimate || purchase.Features.Contains(PremiumFeature);
            return new ApplicationModeState(premium, ultimate, premium && purchase.InTrial, ultimate || purchase.Features.Contains(ConvertFeature),
                ultimate || purchase.Features.Contains(FormsFeature), premium && !ultimate && upgradable.Count > 0);
        }
    }
}

namespace QuareFen.MSConnect.Services
{
    public sealed record PricingPlanSubscription(string Id, string OriginName);

    public sealed record PricingPlanStatus(string Status, IReadOnlyList<PricingPlanSubscription> Subscriptions);

    /// <summary>
    /// The account server's calls. Nothing is sent: with no account signed in there is no plan to
    /// offer.
    /// </summary>
    public class MSConnectApi
    {
        public Task<IReadOnlyDictionary<string, PricingPlanStatus>> CanOfferPricingPlans(string account, string token, IEnumerable<string> inApps)
        {
            if (string.IsNullOrEmpty(account))
                throw new InvalidOperationException("No account is signed in.");

            return Task.FromResult<IReadOnlyDictionary<string, PricingPlanStatus>>(inApps.ToDictionary(i => i, _ => new PricingPlanStatus("none", [])));
        }
    }
}

namespace QuareFen.MSConnect
{
    public sealed record ChannelProduct(string Channel, string RateProductUrl);

    /// <summary>
    /// The account connection: the signed-in user (nobody here), the application mode it keeps and
    /// the account server's calls.
    /// </summary>
    public class MSConnectService(ApplicationMode applicationMode) : IMSConnectService, IUserProvider
    {
        public event EventHandler PurchaseRefreshed;

        public User User { get; private set; } = new(false, null);

        public MSConnectApi Api { get; } = new();

        public ChannelProduct ChannelProduct { get; } = new("direct", null);

        public Task<string> GetTrustpilotReviewInvitationLink() => Task.FromResult<string>(null);
    }
}

namespace MSAppNS.Partners
{
    public enum PartnerName
    {
        None,
        Briveria,
    }
}
