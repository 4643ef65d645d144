/*
 * Assembles the installer director on every Create call from injected services plus objects built
 * fresh for that call. Create builds the what-is-new action and the optional promotions action, an
 * auto-login action, and a checkout service made from a product-name provider and a partner
 * discount. It then builds the tip and auto-activation actions, asks the partner provider for a
 * partner name and passes everything positionally to PdfEditorPostLoadActionsDirector. The partner
 * provider is used twice per call, and the dialog service and install registries are shared by
 * several actions and the director.
 */
using System;
using System.Windows.Threading;

using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.Dialogs.MsiToMsixMigration;
using MSAppNS.Controls.Dialogs.PersonalPromo;
using MSAppNS.Controls.Dialogs.Trial;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;

using QuareFen.Configuration.Installer;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.Telemetry;

using OfficeSuite.Settings;

using PDFEditorApp.Banderols;
using PDFEditorApp.Dialogs;
using PDFEditorApp.TagManager;
using PDFEditorApp.Utils;

using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.GoPremium.GoPremiumConfigProvider;
using MSAppNS.EULA;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.NewFeatures;
using MSAppNS.PostLoadActions;
using MSAppNS.Promotions.UI;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.TagManager.Providers.StartupLogin;
using MSAppNS.TagManager.Providers.ViewMode;
using MSAppNS.Utils.Analytics;
using MSAppNS.ApplicationLifetime;
using MSAppNS.Partners;

namespace PDFEditorApp.PostLoadActions
{
    /// <summary>
    /// Installer (non-store) variant. Unlike the store factory it adds automatic sign-in, automatic
    /// activation, partner-aware checkout and MSI cleanup to the director it builds.
    /// </summary>
    public class WpfPdfEditorPostloadActionsDirectorFactory : IPostLoadActionsDirectorFactory
    {
        private readonly ApplicationMode appMode;

        private readonly WpfPdfExtraBanderolsViewModel banderolsViewModel;

        private readonly WhatIsNewFeatures whatIsNewFeatures;

        private readonly IPromotionsPanelViewModel promotionsViewModel;
        /// <summary>
        /// Used twice in each Create: PartnerDiscount wraps it inside the checkout service, and
        /// TryProvide is called on it directly for the partner name the director receives.
        /// </summary>
        private readonly IPartnerProvider partnerProvider;

        private readonly Dispatcher dispatcher;

        private readonly IPostLoadActionsDirectorSettings settings;

        private readonly BanderolsPresenter banderolsPresenter;

        private readonly IGeneralPremiumFeatures premiumFeatures;

        private readonly PdfExtraTagManagerConfigProvider mtmConfigsProvider;

        private readonly IViewModeConfigurationProvider viewModeConfigurationProvider;

        private readonly MSAppNS.Utils.Analytics.IGA4Analytics ga4Analytics;

        private readonly ITrialAvailability trialAvailability;

        private readonly IUpgrader upgrader;

        private readonly IPersonalPromoAdmission personalPromoAdmission;

        /// <summary>
        /// A concrete service rather than an interface, shared within one Create by the tip action,
        /// the auto-activation action and the director.
        /// </summary>
        private readonly PdfEditorDialogService dialogService;

        private readonly PromoProcessor promoProcessor;

        private readonly ReaderModeStateManager readerModeStateManager;

        private readonly UpgradableSubscriptionIdProcessor upgradableSubscriptionIdProcessor;

        /// <summary>
        /// Within one Create, the tip action and the director both receive this same provider.
        /// </summary>
        private readonly IInApps inAppsProvider;

        private readonly IEmailConsentDialogProvider emailConsentDialogProvider;

        private readonly ISharedSettingsRepository officeSuiteSettingsRepository;

        private readonly IMSConnectService msConnectService;

        /// <summary>
        /// Both automatic sign-in and automatic activation receive this, so the two actions read
        /// the same install data.
        /// </summary>
        private readonly IInstallDataRegistries installDataRegistries;

        private readonly IOnboardingConfigurationProvider onboardingConfigurationProvider;

        /// <summary>
        /// A single checker instance goes to every director this factory builds, so anything it
        /// records carries over from one director to the next.
        /// </summary>
        private readonly MsiCleanupDialogPermissionChecker msiCleanupDialogPermissionChecker;

        private readonly IEulaAdmission eulaAdmission;
        
        private readonly IApplicationLifetime applicationShutdown;

        /// <summary>
        /// The director receives the result of this delegate, not the delegate itself, and Create
        /// invokes it once per call.
        /// </summary>
        private readonly Func<TrackThemeAppliedOnStartupAction> trackThemeAppliedFactory;

        private readonly ILogger logger;

        private readonly IFunctionalitySupport functionalitySupport;

        /// <summary>
        /// Never given to the director; its only use is the checkout service built in Create.
        /// </summary>
        private readonly ITelemetry telemetry;

        private readonly IDateTimeProvider dateTimeProvider;

        /// <summary>
        /// Internal, so only code in this assembly can construct it, normally the composition root.
        /// </summary>
        internal WpfPdfEditorPostloadActionsDirectorFactory(
            ApplicationMode appMode,
            WpfPdfExtraBanderolsViewModel banderolsViewModel,
            WhatIsNewFeatures whatIsNewFeatures,
            IPromotionsPanelViewModel promotionsViewModel,
            IPartnerProvider partnerProvider,
            Dispatcher dispatcher,
            IPostLoadActionsDirectorSettings settings,
            BanderolsPresenter banderolsPresenter,
            IGeneralPremiumFeatures premiumFeatures,
            PdfExtraTagManagerConfigProvider mtmConfigsProvider,
            IViewModeConfigurationProvider viewModeConfigurationProvider,
            MSAppNS.Utils.Analytics.IGA4Analytics ga4Analytics,
            ITrialAvailability trialAvailability,
            IUpgrader upgrader,
            IPersonalPromoAdmission personalPromoAdmission,
            IStartupLoginConfigurationProvider startupLoginConfigurationProvider,
            PdfEditorDialogService dialogService,
            PromoProcessor promoProcessor,
            ReaderModeStateManager readerModeStateManager,
            UpgradableSubscriptionIdProcessor upgradableSubscriptionIdProcessor,
            IInApps inAppsProvider,
            IEmailConsentDialogProvider emailConsentDialogProvider,
            ISharedSettingsRepository officeSuiteSettingsRepository,
            IMSConnectService msConnectService,
            IInstallDataRegistries installDataRegistries,
            IOnboardingConfigurationProvider onboardingConfigurationProvider,
            MsiCleanupDialogPermissionChecker msiCleanupDialogPermissionChecker,
            ITelemetry telemetry,
            IEulaAdmission eulaAdmission,
            IApplicationLifetime applicationShutdown,
            Func<TrackThemeAppliedOnStartupAction> trackThemeAppliedFactory,
            ILogger logger,
            IFunctionalitySupport functionalitySupport,
            IDateTimeProvider dateTimeProvider)
        {
            // Only assignments happen here and no argument is checked, so a null argument is
            // stored as given and only shows up when Create or the director first uses it.
            this.appMode = appMode;
            this.banderolsViewModel = banderolsViewModel;
            this.whatIsNewFeatures = whatIsNewFeatures;
            this.promotionsViewModel = promotionsViewModel;
            this.partnerProvider = partnerProvider;
            this.dispatcher = dispatcher;
            this.settings = settings;
            this.banderolsPresenter = banderolsPresenter;
            this.premiumFeatures = premiumFeatures;
            this.mtmConfigsProvider = mtmConfigsProvider;
            this.viewModeConfigurationProvider = viewModeConfigurationProvider;
            this.ga4Analytics = ga4Analytics;
            this.trialAvailability = trialAvailability;
            this.upgrader = upgrader;
            this.personalPromoAdmission = personalPromoAdmission;
            this.dialogService = dialogService;
            this.promoProcessor = promoProcessor;
            this.readerModeStateManager = readerModeStateManager;
            this.upgradableSubscriptionIdProcessor = upgradableSubscriptionIdProcessor;
            this.inAppsProvider = inAppsProvider;
            this.emailConsentDialogProvider = emailConsentDialogProvider;
            this.officeSuiteSettingsRepository = officeSuiteSettingsRepository;
            this.msConnectService = msConnectService;
            this.installDataRegistries = installDataRegistries;
            this.onboardingConfigurationProvider = onboardingConfigurationProvider;
            this.msiCleanupDialogPermissionChecker = msiCleanupDialogPermissionChecker;
            this.eulaAdmission = eulaAdmission;
            this.applicationShutdown = applicationShutdown;
            this.trackThemeAppliedFactory = trackThemeAppliedFactory;
            this.logger = logger;
            this.functionalitySupport = functionalitySupport;
            this.telemetry = telemetry;
            this.dateTimeProvider = dateTimeProvider;
        }

        /// <summary>
        /// Each call builds new what-is-new, auto-login, checkout, tip, auto-activation and
        /// trial-duration objects, so no two directors share any of them; unlike the store factory,
        /// no download-promotions action is passed on.
        /// </summary>
        public IPostLoadActionDirector Create(string fourLetterISOLanguageName, bool isFirstModuleLaunch)
        {
            var whatIsNew = new WhatIsNewAction(whatIsNewFeatures, fourLetterISOLanguageName);
            // The promotions setting is read on every call; when promotions are not subscribed,
            // the director receives null in the promotions position.
            var promotions = settings.SubscribeForPromotions ? new PromotionsAction(promotionsViewModel, new PromotionsAdmission(), fourLetterISOLanguageName) : null;

            // Auto-login gets a newly created Logger, not the injected ILogger that the director
            // receives.
            var autoLoginAction = new AutoLoginAction(msConnectService, installDataRegistries, new Logger());

            // A fresh provider on every call, used only by the checkout service built next.
            var productNameProvider = new MSAppNS.Utils.ProductName.PdfEditorProductNameProvider();
            
            // One checkout service backs both the tip of the day and the trial-duration lookup, so
            // both see the same partner discount and product name.
            var checkoutService = new MSAppNS.WebServices.CheckoutService(productNameProvider, new MSAppNS.Partners.PartnerDiscount(partnerProvider), telemetry);
            // The tip action receives the whole appMode object rather than a premium flag read
            // here, so nothing about the mode is fixed at Create time for this action.
            var tipOfTheDay = new WpfPdfEditorTipOfTheDayAction(inAppsProvider, checkoutService, appMode, dialogService);
            // Shares dialogService with the tip action and the director, and installDataRegistries
            // with the auto-login action.
            var autoActivation = new AutoActivationAction(dialogService, installDataRegistries);

            // The result of TryProvide is ignored. When no partner is found, partnerName keeps
            // whatever value the out parameter was given, and that value goes to the director as
            // is.
            partnerProvider.TryProvide(out PartnerName partnerName);

            // Arguments are positional, and this director takes promotions before tipOfTheDay, the
            // reverse of the store director's order, so an argument list copied from one factory
            // to the other must be reordered. partnerName comes second, straight after appMode,
            // and trackThemeAppliedFactory is invoked here once per call.
            return new PdfEditorPostLoadActionsDirector(appMode, partnerName, dispatcher, whatIsNew, promotions, tipOfTheDay, autoLoginAction, autoActivation, trackThemeAppliedFactory(), premiumFeatures, banderolsViewModel, banderolsPresenter, viewModeConfigurationProvider, trialAvailability, upgrader, personalPromoAdmission, mtmConfigsProvider, dialogService, promoProcessor, readerModeStateManager, upgradableSubscriptionIdProcessor, inAppsProvider, emailConsentDialogProvider, officeSuiteSettingsRepository, eulaAdmission, msConnectService, new TrialDurationGetter(checkoutService), msiCleanupDialogPermissionChecker, isFirstModuleLaunch, onboardingConfigurationProvider, ga4Analytics, applicationShutdown, logger, functionalitySupport, dateTimeProvider);
        }
    }
}
