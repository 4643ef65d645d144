/*
 * Works out which promotions the app may show: a win-back offer tied to a subscription's
 * expiration, a long-term free user promo and a second loyalty promo. Each result is pushed into
 * the tag manager config. The constructor runs Init once, then again whenever the application mode
 * changes, purchases are refreshed or the tag manager config changes; the last two go through the
 * dispatcher. Each pass recomputes every state. It updates the config only when a state differs
 * from the previous pass, and for the win-back and long-term states it also raises the matching
 * event.
 */
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.Services;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.GalleTraPromo;
using MSAppNS.TagManager.Providers.LoyaltyPromo;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.Settings;
using PDFCommon.Settings;
using PDFCommon.Utils;
using PDFEditor.Apps.Common;
using PDFEditor.Apps.Common.AppMode;
using PDFEditor.Apps.Common.Settings;
using PDFEditor.Apps.Common.Utils;
using PDFEditorApp.TagManager;
using PDFEditorApp.TagManager.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PDFEditorApp.InApps
{
    internal class PromoAvailability : IPromoAvailability
    {
        private readonly PdfExtraTagManagerConfigProvider tagManagerConfigProvider;
        private readonly IApplicationMode applicationMode;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly LongTermFreeUserPromoStateProvider longTermFreeUserPromoStateProvider;
        private readonly LoyaltyPromoStateManager mobiOfficePromoStateManager;
        /// <summary>
        /// Read from the shared settings on first use, which is the first Init pass in the
        /// constructor, and reused by every later pass.
        /// </summary>
        private readonly Lazy<ILongTermFreeUserPromoSettings> longTermFreeUserPromoSettings;

        public event EventHandler<WinbackState> WinBackStateChanged;
        public event EventHandler<LongTermFreeUserPromoState> LongTermFreeUserPromoStateChanged;

        public PromoAvailability(
            PdfExtraTagManagerConfigProvider tagManagerConfigProvider,
            IApplicationMode applicationMode,
            IDispatcher dispatcher,
            ISharedSettingsRepository settingsRepository,
            LongTermFreeUserPromoStateProvider longTermFreeUserPromoStateProvider,
            LoyaltyPromoStateManager mobiOfficePromoStateManager,
            IMSConnectService msConnectService,
            IDateTimeProvider dateTimeProvider)
        {
            this.tagManagerConfigProvider = tagManagerConfigProvider;
            this.applicationMode = applicationMode;
            this.dateTimeProvider = dateTimeProvider;
            this.longTermFreeUserPromoStateProvider = longTermFreeUserPromoStateProvider;
            this.mobiOfficePromoStateManager = mobiOfficePromoStateManager;

            longTermFreeUserPromoSettings = new(() => settingsRepository.Read<ILongTermFreeUserPromoSettings>());

            // Runs once here so the properties hold computed values as soon as the object is
            // built.
            Init();

            // Mode changes re-run Init directly on the raising thread, while purchase refreshes
            // and config changes queue it through the dispatcher.
            applicationMode.ModeChanged += (_, _) => Init();
            msConnectService.PurchaseRefreshed += (_, _) => dispatcher.InvokeAsync(Init);
            tagManagerConfigProvider.Changed += (_, _) => dispatcher.InvokeAsync(Init);
        }

        public bool WinBackBanderolAvailable { get; private set; }

        public bool WinBackDialogAvailable { get; private set; }

        public DateTime WinBackExpirationDateTime { get; private set; }

        public WinbackState WinbackState { get; private set; }

        /// <summary>
        /// Starts false, so if the first pass also finds the promo unavailable nothing changes and
        /// the dialog flag stays false.
        /// </summary>
        private bool MobiOfficePromoAvailable { get; set; }

        public bool MobiOfficePromoDialogAvailable { get; private set; }

        public LongTermFreeUserPromoState LongTermFreeUserPromoState { get; private set; }

        private void Init()
        {
            InitWinBack();
            InitLongTermFreeUserPromo();
            InitMobiOfficePromo();
        }

        private void InitMobiOfficePromo()
        {
            bool available = mobiOfficePromoStateManager.IsPromoAvailable();

            // Only a change in availability recomputes the dialog flag and updates the config;
            // while availability stays true, the dialog flag keeps its earlier value.
            if (MobiOfficePromoAvailable != available)
            {
                MobiOfficePromoAvailable = available;
                MobiOfficePromoDialogAvailable = available && mobiOfficePromoStateManager.ShouldShowDialog();

                tagManagerConfigProvider.UpdateIsMobiOfficePromo(available);
            }
        }

        private void InitLongTermFreeUserPromo()
        {
            var longTermFreeUserPromoState = longTermFreeUserPromoStateProvider.GetState(longTermFreeUserPromoSettings.Value);

            // The first pass compares against the property's default value, so a state equal to
            // that default raises no event and leaves the config untouched.
            if (LongTermFreeUserPromoState != longTermFreeUserPromoState)
            {
                LongTermFreeUserPromoState = longTermFreeUserPromoState;
                LongTermFreeUserPromoStateChanged?.Invoke(this, LongTermFreeUserPromoState);
                tagManagerConfigProvider.UpdateLongTermFreeUserPromoState(LongTermFreeUserPromoState);
            }
        }

        private void InitWinBack()
        {
            // The state is reset to noPromo and rebuilt on every pass, so it falls back to noPromo
            // when the config is disabled or no eligible subscription is found.
            var prevWinBackState = WinbackState;

            WinbackState = WinbackState.noPromo;
            var winBackConfig = tagManagerConfigProvider.GetWinBackConfig();

            if (winBackConfig.IsEnabled)
            {
                if (applicationMode.IsPremium)
                {
                    // For a premium user, the eligible expiring subscription that ends soonest is
                    // used; a null list or no eligible entry leaves noPromo.
                    var expiringSubscription = applicationMode.Purchase.ExpiringSubscriptions?
                        .Where(IsEligible)
                        .OrderBy(sub => sub.ExpirationTime)
                        .FirstOrDefault();
                    if (expiringSubscription is not null)
                        ProcessWinBackSubscription(expiringSubscription.ExpirationTime, winBackConfig);
                }
                else
                {
                    // For a non-premium user, the eligible expired subscription that ended most
                    // recently is used.
                    var expiredSubscription = applicationMode.Purchase.ExpiredSubscriptions?
                        .Where(IsEligible)
                        .OrderByDescending(sub => sub.ExpirationTime)
                        .FirstOrDefault();
                    if (expiredSubscription is not null)
                        ProcessWinBackSubscription(expiredSubscription.ExpirationTime, winBackConfig);
                }
            }

            // The event and config update happen only when the state differs from its value at the
            // start of this pass.
            if (WinbackState != prevWinBackState)
            {
                WinBackStateChanged?.Invoke(this, WinbackState);
                tagManagerConfigProvider.UpdateWinbackState(WinbackState);
            }
        }

        /// <summary>
        /// Sets WinbackState from the days until expiration: before while not yet expired, free
        /// within FreeTrialThresholdDays after it, and after beyond that. With a threshold of 7,
        /// being 2.5 days past expiry (-2.5) gives free, while 7 days past gives after.
        /// </summary>
        private void ProcessWinBackSubscription(long expirationTime, WinBackConfiguration config)
        {
            // The expiration arrives as a Unix timestamp and is compared below with
            // dateTimeProvider.UtcNow.
            WinBackExpirationDateTime = MSAppNS.Utils.UnixTimeConverter.FromUnixTimestamp(expirationTime);

            double daysLeftInDouble = (WinBackExpirationDateTime - dateTimeProvider.UtcNow).TotalDays;

            if (daysLeftInDouble >= 0)
                WinbackState = WinbackState.before;
            else if (daysLeftInDouble <= -config.FreeTrialThresholdDays)
                WinbackState = WinbackState.after;
            else
                WinbackState = WinbackState.free;

            // Casting Double to Int will drop the decimals
            var daysLeft = (int)daysLeftInDouble;

            // Display is considered only below the threshold. With a threshold of 14, 2.7 days
            // left truncates to 2 and passes, while 14.3 truncates to 14 and does not; -0.9
            // truncates to 0.
            if (daysLeft < config.DaysBeforeExpirationThreshold)
            {
                // When the stored expiration time differs from this one, the saved display
                // settings are cleared and this time is stored first, so counts kept for another
                // expiration are not read below.
                if (expirationTime != WinBackSettingsHelper.ExpirationTime)
                {
                    ClearWinBackSettings(expirationTime);
                }

                var banderolSettings = WinBackSettingsHelper.BanderolSettings;
                var dialogSettings = WinBackSettingsHelper.DialogSettings;

                if (ShouldDisplayWinBack(daysLeft, config, banderolSettings))
                {
                    WinBackBanderolAvailable = true;
                }

                if (ShouldDisplayWinBack(daysLeft, config, dialogSettings))
                {
                    WinBackDialogAvailable = true;
                }
            }
        }

        /// <summary>
        /// The settings object was read after any clear, so it holds the current period's counts.
        /// A null settings object means nothing is shown. On the same day the per-day cap applies.
        /// On another day the earlier display must be more than DaysBetweenViews ahead: with
        /// DaysBetweenViews = 3 and DisplayDay = 10, a daysLeft of 6 passes and 7 does not.
        /// </summary>
        private static bool ShouldDisplayWinBack(int daysLeft, WinBackConfiguration config, PdfExtraWinBackDisplaySettings settings)
        {
            if (settings is not null && settings.DisplayCount < config.MaxViews)
            {
                return daysLeft == settings.DisplayDay
                    ? settings.DisplayCountPerDay < config.MaxViewsPerDay
                    : daysLeft + config.DaysBetweenViews < settings.DisplayDay;
            }

            return false;
        }

        private static void ClearWinBackSettings(long expirationTime)
        {
            WinBackSettingsHelper.ExpirationTime = expirationTime;
            WinBackSettingsHelper.DialogSettings = null;
            WinBackSettingsHelper.BanderolSettings = null;
        }

        /// <summary>
        /// A subscription qualifies only if it was not marked as in trial, with a null flag
        /// counting as not in trial, and covers exactly one fixed account.
        /// </summary>
        private static bool IsEligible(ExpiredSubscription expiredSubscription)
        {
            return !(expiredSubscription.WasInTrialPeriod ?? false)
                && IsPersonalSubscription(expiredSubscription.NumAccounts, expiredSubscription.HasVariableAccounts);
        }

        /// <summary>
        /// An expiring subscription must also leave the user without premium features once it ends.
        /// </summary>
        private static bool IsEligible(ExpiringSubscription expiringSubscription)
        {
            return !(expiringSubscription.InTrialPeriod ?? false)
                && IsPersonalSubscription(expiringSubscription.NumAccounts, expiringSubscription.HasVariableAccounts)
                && WillPremiumExpire(expiringSubscription.UserBenefitsAfterExpiration.Features);
        }

        private static bool IsPersonalSubscription(int numAccounts, bool hasVariableAccounts)
        {
            return numAccounts == 1 && !hasVariableAccounts;
        }

        /// <summary>
        /// A missing key leaves the value null, which is not "yes", so an absent feature counts as
        /// expiring; premium carries on only when either feature is exactly "yes".
        /// </summary>
        private static bool WillPremiumExpire(Dictionary<string, string> features)
        {
            features.TryGetValue("OSP-W-PDF-EXTRA", out var pdfExtraFeature);
            features.TryGetValue(PdfEditorOneOffFeatures.CurrentOneOffFeature, out var currentOneOffFeature);
            return pdfExtraFeature != "yes" && currentOneOffFeature != "yes";
        }
    }
}
