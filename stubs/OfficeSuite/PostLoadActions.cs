/*
 * Stand-in for the maker's post-load actions (MSAppNS.PostLoadActions,
 * MSAppNS.WindowsStore.PostloadActions): the startup actions and the directors that run them after
 * the main window loads, in order, so that at most one modal dialog opens at a time. The
 * sign-in, activation and promotions actions reach the account and promotions services, which
 * have nothing for a signed-out user, so they show nothing.
 */
using System.Windows.Threading;
using MSAppNS.Account;
using MSAppNS.AppMode;
using MSAppNS.ApplicationLifetime;
using MSAppNS.Banderols.UI;
using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.Dialogs.GoPremium.GoPremiumConfigProvider;
using MSAppNS.Controls.Dialogs.MsiToMsixMigration;
using MSAppNS.Controls.Dialogs.PersonalPromo;
using MSAppNS.Controls.Dialogs.TipOfTheDay;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices;
using MSAppNS.EULA;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.NewFeatures;
using MSAppNS.Partners;
using MSAppNS.PostLoadActions;
using MSAppNS.Promotions.UI;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.TagManager.Providers.StartupLogin;
using MSAppNS.TagManager.Providers.ViewMode;
using MSAppNS.Utils.Analytics;
using MSAppNS.WebServices;
using MSAppNS.WindowsStore;
using MSAppNS.WindowsStore.Banderols;
using MSAppNS.WindowsStore.Uet;
using OfficeSuite.Settings;
using QuareFen.Configuration.Installer;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;

namespace MSAppNS.PostLoadActions
{
    /// <summary>
    /// One startup action; true when it showed something.
    /// </summary>
    public interface IAction
    {
        Task<bool> ExcecuteAsync(CancellationToken token);
    }

    public interface IPostLoadActionDirector
    {
        Task ExecuteAsync();
    }

    public interface IPostLoadActionsDirectorFactory
    {
        IPostLoadActionDirector Create(string fourLetterISOLanguageName, bool isFirstModuleLaunch);
    }

    public interface IPostLoadActionsDirectorSettings
    {
        bool SubscribeForPromotions { get; }
    }

    /// <summary>
    /// Promotions are subscribed to unless the user turned them off.
    /// </summary>
    public class PostLoadActionsDirectorSettings(Promotions.IPromotionsSettingsService promotionsSettings) : IPostLoadActionsDirectorSettings
    {
        public bool SubscribeForPromotions => promotionsSettings.ReceivePromotions;
    }

    /// <summary>
    /// Shows the banner strip of the main window.
    /// </summary>
    public class BanderolsPresenter
    {
        public IBanderolsViewModel Presented { get; private set; }

        public void Present(IBanderolsViewModel banderols) => Presented = banderols;
    }

    public class WhatIsNewAction(WhatIsNewFeatures whatIsNewFeatures, string fourLetterISOLanguageName) : IAction
    {
        public Task<bool> ExcecuteAsync(CancellationToken token) => Task.FromResult(whatIsNewFeatures.ShowIfNewVersion(fourLetterISOLanguageName));
    }

    /// <summary>
    /// Promotions show at most once in a run.
    /// </summary>
    public class PromotionsAction(IPromotionsPanelViewModel promotions, PromotionsAdmission admission, string fourLetterISOLanguageName) : IAction
    {
        public async Task<bool> ExcecuteAsync(CancellationToken token)
        {
            if (!admission.ShouldDisplay())
                return false;

            bool shown = await promotions.LoadAndShowAsync(fourLetterISOLanguageName, token);
            if (shown)
                admission.MarkAsDisplayed();

            return shown;
        }
    }

    /// <summary>
    /// Signs in with the account the installer left; the installer here leaves none.
    /// </summary>
    public class AutoLoginAction(IMSConnectService msConnectService, IInstallDataRegistries installDataRegistries, ILogger logger) : IAction
    {
        public Task<bool> ExcecuteAsync(CancellationToken token)
        {
            if (msConnectService.User.IsLogged || !installDataRegistries.TryReadInstallData("loginToken", out _))
                return Task.FromResult(false);

            logger.LogError(new InvalidOperationException("The account server is not reachable: the installer's sign-in is left for later."));
            return Task.FromResult(false);
        }
    }

    /// <summary>
    /// Opens the activation dialog for a key the installer left; the installer here leaves none.
    /// </summary>
    public class AutoActivationAction(IDialogsService dialogsService, IInstallDataRegistries installDataRegistries) : IAction
    {
        public Task<bool> ExcecuteAsync(CancellationToken token)
        {
            if (!installDataRegistries.TryReadInstallData("activationKey", out var key))
                return Task.FromResult(false);

            dialogsService.ShowActivateKeyDialog(key);
            return Task.FromResult(true);
        }
    }

    public class TrackThemeAppliedOnStartupAction(IGA4Analytics analytics) : IAction
    {
        public Task<bool> ExcecuteAsync(CancellationToken token)
        {
            analytics.TrackThemeAppliedOnStartup();
            return Task.FromResult(false);
        }
    }

    /// <summary>
    /// The tip of the day for a free user, at most once in the configured delay; the trial period
    /// offered beside it is the featured plan's.
    /// </summary>
    public class WpfTipOfTheDayAction(IInApps inAppsProvider, ICheckoutService checkoutService, IApplicationMode applicationMode, IDialogsService dialogsService) : IAction
    {
        public async Task<bool> ExcecuteAsync(CancellationToken token)
        {
            if (applicationMode.IsPremium)
                return false;

            if (!new TipOfTheDayDialogSettings().TryClaimNextTip(DateTime.UtcNow, AppConfiguration.TipOfTheDayDialogDelayInMinutes, out int tipId)
                || !MSApplication.Current.TipsOfTheDay.TryGetTipOfTheDay(tipId, out var tip))
            {
                return false;
            }

            int trialPeriod = await checkoutService.GetTrialPeriodDays(inAppsProvider.InApps().FirstOrDefault());
            ShowTipOfTheDayDialog(tip, trialPeriod);
            return true;
        }

        protected virtual void ShowTipOfTheDayDialog(TipOfTheDayViewModel tipOfTheDay, int trialPeriod) => dialogsService.ShowTipOfTheDayDialog(tipOfTheDay, trialPeriod);
    }

    /// <summary>
    /// Runs the startup actions in order: initialization (sign-in, activation, theme), then the
    /// dialogs: EULA, the expired or upgrade offer, welcome, tip of the day, what's new and
    /// promotions, each only when no other modal dialog was shown before it.
    /// </summary>
    public abstract class PostLoadActionsDirector : IPostLoadActionDirector
    {
        private readonly IAction whatIsNew;
        private readonly IAction promotions;
        private readonly IAction tipOfTheDay;
        private readonly IAction trackThemeAppliedOnStartup;
        private readonly IEulaAdmission eulaAdmission;
        private readonly bool isFirstModuleLaunch;
        protected readonly ApplicationMode _applicationMode;
        protected readonly Dispatcher dispatcher;
        protected readonly IGeneralPremiumFeatures premiumFeatures;
        protected readonly IViewModeConfigurationProvider viewModeConfigurationProvider;
        protected readonly ITrialAvailability trialAvailability;
        protected readonly IUpgrader upgrader;
        protected readonly IDialogsService dialogService;
        protected readonly IEmailConsentDialogProvider emailConsentDialogProvider;
        protected readonly IMSConnectService msConnectService;
        protected readonly IOnboardingConfigurationProvider onboardingConfigurationProvider;
        protected readonly IFunctionalitySupport functionalitySupport;
        protected readonly IDateTimeProvider dateTimeProvider;
        protected readonly ILogger logger;
        protected bool isEulaDisplayed;

        protected PostLoadActionsDirector(ApplicationMode appMode, Dispatcher dispatcher, IAction whatIsNew, IAction promotions, IAction tipOfTheDay, IAction trackThemeAppliedOnStartup,
            IGeneralPremiumFeatures premiumFeatures, IViewModeConfigurationProvider viewModeConfigurationProvider, ITrialAvailability trialAvailability, IUpgrader upgrader,
            IDialogsService dialogService, ISharedSettingsRepository sharedSettingsRepository, IEmailConsentDialogProvider emailConsentDialogProvider, IEulaAdmission eulaAdmission,
            IMSConnectService msConnectService, IOnboardingConfigurationProvider onboardingConfigurationProvider, ILogger logger, bool isFirstModuleLaunch,
            IFunctionalitySupport functionalitySupport, IDateTimeProvider dateTimeProvider)
        {
            _applicationMode = appMode;
            this.dispatcher = dispatcher;
            this.whatIsNew = whatIsNew;
            this.promotions = promotions;
            this.tipOfTheDay = tipOfTheDay;
            this.trackThemeAppliedOnStartup = trackThemeAppliedOnStartup;
            this.premiumFeatures = premiumFeatures;
            this.viewModeConfigurationProvider = viewModeConfigurationProvider;
            this.trialAvailability = trialAvailability;
            this.upgrader = upgrader;
            this.dialogService = dialogService;
            SharedSettingsRepository = sharedSettingsRepository;
            this.emailConsentDialogProvider = emailConsentDialogProvider;
            this.eulaAdmission = eulaAdmission;
            this.msConnectService = msConnectService;
            this.onboardingConfigurationProvider = onboardingConfigurationProvider;
            this.logger = logger;
            this.isFirstModuleLaunch = isFirstModuleLaunch;
            this.functionalitySupport = functionalitySupport;
            this.dateTimeProvider = dateTimeProvider;
        }

        protected ISharedSettingsRepository SharedSettingsRepository { get; }

        public async Task ExecuteAsync()
        {
            await ExecuteInitializationActions();
            await ExcecuteActions();
        }

        protected virtual Task ExecuteInitializationActions() => ExecuteCoreInitializationActions();

        protected virtual async Task ExecuteCoreInitializationActions()
        {
            await Run(trackThemeAppliedOnStartup);
        }

        protected virtual async Task ExcecuteActions()
        {
            ExecuteCoreDialogActions();
            bool isWelcomeDialogDisplayed = !isEulaDisplayed && ShowWelcomeDialog();
            bool isTipOfTheDayDisplayed = await TryShowTipOfTheDay(isWelcomeDialogDisplayed, false, false, false);
            bool isAccountDialogDisplayed = await ShowAccountModeRelatedDialogs(isWelcomeDialogDisplayed, isTipOfTheDayDisplayed, false, false, viewModeConfigurationProvider.GetViewModeConfig(), null);
            if (!isWelcomeDialogDisplayed && !isAccountDialogDisplayed && !isFirstModuleLaunch)
                await ExecuteWhatIsNew();

            await ExecutePromotions();
            await emailConsentDialogProvider.ExecuteEmailConsent();
        }

        /// <summary>
        /// The licence agreement comes first; any other modal dialog checks isEulaDisplayed.
        /// </summary>
        protected virtual void ExecuteCoreDialogActions()
        {
            isEulaDisplayed = eulaAdmission.ShowEulaIfNeeded();
        }

        protected abstract void ShowExpiredDialog();

        protected abstract bool ShowWelcomeDialog();

        protected virtual Task<bool> ShowUpgradeOfferDialog(bool isOtherDialogDisplayed) => Task.FromResult(false);

        protected virtual void ShowExtendLicenseMonetizationIfNeeded()
        {
        }

        protected async Task<bool> TryShowTipOfTheDay(params bool[] otherDialogsDisplayed) => !isEulaDisplayed && !otherDialogsDisplayed.Any(d => d) && await Run(tipOfTheDay);

        /// <summary>
        /// A free user whose subscription ran out sees the expired dialog; another free user the
        /// upgrade offer, unless a dialog was already shown or the view mode hides offers.
        /// </summary>
        protected async Task<bool> ShowAccountModeRelatedDialogs(bool isWelcomeDialogDisplayed, bool isTipOfTheDayDisplayed, bool isOtherDialogDisplayed, bool isPromoDisplayed,
            ViewModeConfiguration viewModeConfig, IGA4Analytics analytics)
        {
            if (_applicationMode.IsPremium)
                return false;

            if (_applicationMode.Purchase.ExpiredSubscriptions.Count > 0 && !isEulaDisplayed)
            {
                ShowExpiredDialog();
                return true;
            }

            ShowExtendLicenseMonetizationIfNeeded();
            if (viewModeConfig.HideOffers)
                return false;

            return await ShowUpgradeOfferDialog(isEulaDisplayed || isWelcomeDialogDisplayed || isTipOfTheDayDisplayed || isOtherDialogDisplayed || isPromoDisplayed);
        }

        protected Task<bool> ExecuteWhatIsNew() => Run(whatIsNew);

        protected Task ExecutePromotions() => Run(promotions);

        /// <summary>
        /// Actions that are not given (null) are skipped; a failing one is logged and counts as not shown.
        /// </summary>
        protected async Task<bool> Run(IAction action)
        {
            if (action == null)
                return false;

            try
            {
                return await action.ExcecuteAsync(CancellationToken.None);
            }
            catch (Exception ex)
            {
                logger.LogError(ex);
                return false;
            }
        }
    }

    /// <summary>
    /// The director of the installer and sideloaded builds: it adds the installer's sign-in and
    /// activation, the banners, the MSI clean-up dialog and the start-up sign-in.
    /// </summary>
    public abstract class SideloadingPostLoadActionsDirector : PostLoadActionsDirector
    {
        private readonly IAction autoLogin;
        private readonly IAction autoActivation;
        private readonly WpfBanderolsViewModel banderolsViewModel;
        private readonly BanderolsPresenter banderolsPresenter;
        private readonly IStartupLoginConfigurationProvider startupLoginConfigurationProvider;
        private readonly MsiCleanupDialogPermissionChecker msiCleanupDialogPermissionChecker;
        protected readonly PartnerName partner;
        protected readonly IGoPremiumConfigurationProvider goPremiumConfigurationProvider;
        protected readonly IPersonalPromoAdmission personalPromoAdmission;
        protected readonly IInApps inAppsProvider;
        protected readonly TrialDurationGetter trialDurationGetter;
        protected readonly IApplicationLifetime applicationLifetime;

        protected SideloadingPostLoadActionsDirector(ApplicationMode appMode, PartnerName partner, Dispatcher dispatcher, IAction whatIsNew, IAction promotions, IAction tipOfTheDay,
            IAction autoLogin, IAction autoActivation, IAction trackThemeAppliedOnStartup, IGeneralPremiumFeatures premiumFeatures, WpfBanderolsViewModel banderolsViewModel,
            BanderolsPresenter banderolsPresenter, IGoPremiumConfigurationProvider goPremiumConfigurationProvider, IViewModeConfigurationProvider viewModeConfigurationProvider,
            ITrialAvailability trialAvailability, IUpgrader upgrader, IPersonalPromoAdmission personalPromoAdmission, IDialogsService dialogService,
            IStartupLoginConfigurationProvider startupLoginConfigurationProvider, IInApps inAppsProvider, ISharedSettingsRepository sharedSettingsRepository,
            IEmailConsentDialogProvider emailConsentDialogProvider, IEulaAdmission eulaAdmission, IMSConnectService msConnectService, TrialDurationGetter trialDurationGetter,
            IOnboardingConfigurationProvider onboardingConfigurationProvider, MsiCleanupDialogPermissionChecker msiCleanupDialogPermissionChecker, IApplicationLifetime applicationLifetime,
            ILogger logger, bool isFirstModuleLaunch, IFunctionalitySupport functionalitySupport, IDateTimeProvider dateTimeProvider)
            : base(appMode, dispatcher, whatIsNew, promotions, tipOfTheDay, trackThemeAppliedOnStartup, premiumFeatures, viewModeConfigurationProvider, trialAvailability, upgrader,
                dialogService, sharedSettingsRepository, emailConsentDialogProvider, eulaAdmission, msConnectService, onboardingConfigurationProvider, logger, isFirstModuleLaunch,
                functionalitySupport, dateTimeProvider)
        {
            this.partner = partner;
            this.autoLogin = autoLogin;
            this.autoActivation = autoActivation;
            this.banderolsViewModel = banderolsViewModel;
            this.banderolsPresenter = banderolsPresenter;
            this.goPremiumConfigurationProvider = goPremiumConfigurationProvider;
            this.personalPromoAdmission = personalPromoAdmission;
            this.startupLoginConfigurationProvider = startupLoginConfigurationProvider;
            this.inAppsProvider = inAppsProvider;
            this.trialDurationGetter = trialDurationGetter;
            this.msiCleanupDialogPermissionChecker = msiCleanupDialogPermissionChecker;
            this.applicationLifetime = applicationLifetime;
        }

        protected override async Task ExecuteCoreInitializationActions()
        {
            await Run(autoLogin);
            await Run(autoActivation);
            await base.ExecuteCoreInitializationActions();
        }

        protected override void ExecuteCoreDialogActions()
        {
            base.ExecuteCoreDialogActions();
            banderolsPresenter.Present(banderolsViewModel);
        }

        protected bool ShowMsiCleanupDialogIfNeeded()
        {
            if (isEulaDisplayed || !msiCleanupDialogPermissionChecker.ShouldDisplay())
                return false;

            dialogService.ShowMsiCleanupDialog();
            msiCleanupDialogPermissionChecker.MarkAsDisplayed();
            return true;
        }

        /// <summary>
        /// The sign-in dialog at start, for a signed-out user when the configuration asks for it and
        /// no other modal dialog was shown.
        /// </summary>
        protected void TryDisplayLoginAtStartup(bool isAnyRegularModalDialogDisplayed)
        {
            if (isAnyRegularModalDialogDisplayed || msConnectService.User.IsLogged || !startupLoginConfigurationProvider.GetStartupLoginConfig().ShowAtStartup)
                return;

            dialogService.ShowLogInDialog("AppStart");
        }

        /// <summary>
        /// Which program opens PDF files is reported by the analytics, which here send nothing.
        /// </summary>
        protected void SendDefaultExtensionAnalytics(IGA4Analytics analytics) => analytics.TrackDefaultExtension(".pdf");

        /// <summary>
        /// The translation service is a host the editor reaches only when a document is translated.
        /// </summary>
        protected void InitializeTranslation()
        {
        }
    }
}

namespace MSAppNS.WindowsStore.PostloadActions
{
    /// <summary>
    /// The Store build's director: promotions are downloaded before they show, and the Store banners
    /// replace the installer's.
    /// </summary>
    public abstract class MicrosoftStorePostLoadActionsDirector : PostLoadActionsDirector
    {
        private readonly IAction downloadPromotions;
        private readonly UwpBanderolsViewModel banderolsViewModel;
        protected readonly IMicrosoftStore store;
        protected readonly IGoPremiumConfigurationProvider goPremiumConfigurationProvider;
        protected readonly IManageAccount manageAccount;
        protected readonly string featuredInApp;
        protected readonly IUetTracker uetTracker;
        protected readonly IApplicationLifetime applicationLifetime;

        protected MicrosoftStorePostLoadActionsDirector(ApplicationMode appMode, Dispatcher dispatcher, IAction whatIsNew, IAction tipOfTheDay, IAction downloadPromotions, IAction promotions,
            IAction trackThemeAppliedOnStartup, IGeneralPremiumFeatures premiumFeatures, UwpBanderolsViewModel banderolsViewModel, IMicrosoftStore store,
            IGoPremiumConfigurationProvider goPremiumConfigurationProvider, IViewModeConfigurationProvider viewModeConfigurationProvider, ITrialAvailability trialAvailability,
            IUpgrader upgrader, IManageAccount manageAccount, IDialogsService dialogService, string featuredInApp, IEulaAdmission eulaAdmission,
            IEmailConsentDialogProvider emailConsentDialogProvider, ISharedSettingsRepository sharedSettingsRepository, IMSConnectService msConnectService, bool isFirstModuleLaunch,
            IOnboardingConfigurationProvider onboardingConfigurationProvider, IGA4Analytics analytics, ILogger logger, IFunctionalitySupport functionalitySupport,
            IDateTimeProvider dateTimeProvider, IUetTracker uetTracker, IApplicationLifetime applicationLifetime)
            : base(appMode, dispatcher, whatIsNew, promotions, tipOfTheDay, trackThemeAppliedOnStartup, premiumFeatures, viewModeConfigurationProvider, trialAvailability, upgrader,
                dialogService, sharedSettingsRepository, emailConsentDialogProvider, eulaAdmission, msConnectService, onboardingConfigurationProvider, logger, isFirstModuleLaunch,
                functionalitySupport, dateTimeProvider)
        {
            this.downloadPromotions = downloadPromotions;
            this.banderolsViewModel = banderolsViewModel;
            this.store = store;
            this.goPremiumConfigurationProvider = goPremiumConfigurationProvider;
            this.manageAccount = manageAccount;
            this.featuredInApp = featuredInApp;
            this.uetTracker = uetTracker;
            this.applicationLifetime = applicationLifetime;
        }

        protected override async Task ExecuteCoreInitializationActions()
        {
            await Run(downloadPromotions);
            await base.ExecuteCoreInitializationActions();
        }
    }
}
