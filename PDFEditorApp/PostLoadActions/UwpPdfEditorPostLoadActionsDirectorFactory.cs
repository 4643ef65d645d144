/*
 * Turns a set of long-lived services into a new store director on every Create call. The
 * constructor copies each argument into a read-only field. Create then builds the per-launch
 * actions, invokes the theme-tracking delegate and passes everything positionally to the director
 * constructor, which reads the featured in-app and forwards the rest to its base class. Directors
 * differ through the two Create arguments, the promotions setting read at that moment, whatever
 * the delegate returns, and the featured in-app read as each director is built.
 */
using System;
using System.Windows.Threading;

using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.GoPremium.GoPremiumConfigProvider;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;

using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Core.Contracts;

using OfficeSuite.Settings;

using PDFEditorApp.Dialogs;
using PDFEditorApp.WindowsStore.TipOfTheDay;

using MSAppNS;
using MSAppNS.Account;
using MSAppNS.EULA;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.NewFeatures;
using MSAppNS.PostLoadActions;
using MSAppNS.Promotions;
using MSAppNS.Utils.Analytics;
using MSAppNS.WindowsStore;
using MSAppNS.WindowsStore.Banderols;
using MSAppNS.WindowsStore.PostloadActions;
using MSAppNS.ApplicationLifetime;
using MSAppNS.TagManager.Providers.ViewMode;
using MSAppNS.AppMode;
using MSAppNS.TagManager.Providers.Promotions;
using MSAppNS.Promotions.UI;
using QuareFen.MSConnect;
using MSAppNS.WindowsStore.Uet;

namespace PDFEditorApp.PostLoadActions
{
    /// <summary>
    /// Builds the Microsoft Store director. Services are injected once and held here, while the
    /// language and first-launch flag arrive with each Create call, so one factory can serve any
    /// number of directors.
    /// </summary>
    public class UwpPdfEditorPostLoadActionsDirectorFactory : IPostLoadActionsDirectorFactory
    {
        /// <summary>
        /// Used twice per director: Create gives it to the tip action, and the director keeps it
        /// for the expired-subscription and welcome dialogs.
        /// </summary>
        private readonly IPdfEditorDialogService pdfDialogsService;

        private readonly IMicrosoftStore store;

        /// <summary>
        /// The same ApplicationMode instance goes to every director, so the director's IsPremium
        /// check in ShowWelcomeDialog sees the mode when that check runs, unlike the tip action,
        /// which gets the flag as it was at Create time.
        /// </summary>
        private readonly ApplicationMode appMode;

        private readonly Dispatcher dispatcher;

        private readonly UwpBanderolsViewModel banderolsViewModel;

        /// <summary>
        /// Every director shares this features object, but each one gets its own WhatIsNewAction
        /// bound to the language of its Create call.
        /// </summary>
        private readonly WhatIsNewFeatures whatIsNewFeatures;

        private readonly IGeneralPremiumFeatures premiumFeatures;
        
        private readonly IGoPremiumConfigurationProvider uwpGoPremiumConfigurationProvider;

        private readonly IViewModeConfigurationProvider viewModeConfigurationProvider;

        private readonly IManageAccount manageAccount;

        private readonly ITrialAvailability trialAvailability;

        /// <summary>
        /// Reaches a director only when settings.SubscribeForPromotions is true at Create time;
        /// otherwise no action built here refers to it.
        /// </summary>
        private readonly IPromotionsPanelViewModel promotionsViewModel;

        /// <summary>
        /// Read on each Create rather than cached, so if SubscribeForPromotions changes between
        /// calls, later directors gain or lose the promotions action.
        /// </summary>
        private readonly IPostLoadActionsDirectorSettings settings;

        private readonly IUpgrader upgrader;

        /// <summary>
        /// The raw provider is kept here and passed through; the director constructor calls
        /// GetFeaturedInApp on it, so the featured in-app is read each time a director is built,
        /// not when the factory is built.
        /// </summary>
        private readonly MSAppNS.TagManager.Providers.InApps.IFeaturedInApp featuredInApp;

        /// <summary>
        /// The general dialog service, kept apart from pdfDialogsService; the director hands this
        /// one to its base class.
        /// </summary>
        private readonly MSAppNS.DialogServices.IDialogsService dialogService;

        private readonly IEmailConsentDialogProvider emailConsentDialogProvider;

        private readonly ISharedSettingsRepository officeSuiteSettingsRepository;

        private readonly IMSConnectService msConnectService;

        private readonly IOnboardingConfigurationProvider onboardingConfigurationProvider;

        private readonly IEulaAdmission eulaAdmission;

        private readonly IGA4Analytics analytics;

        /// <summary>
        /// Invoked once per Create, so each director gets whatever the delegate returns; if the
        /// delegate hands back one fixed instance, every director shares it.
        /// </summary>
        private readonly Func<TrackThemeAppliedOnStartupAction> trackThemeAppliedFactory;

        private readonly ILogger logger;

        private readonly IFunctionalitySupport functionalitySupport;

        private readonly IPromotionsVersionConfigProvider promotionsVersionConfigProvider;

        /// <summary>
        /// Because every director holds this same object, anything it records while one director
        /// runs is visible to the next.
        /// </summary>
        private readonly DownloadPromotionsAction downloadPromotionsAction;

        private readonly IDateTimeProvider dateTimeProvider;

        private readonly IUetTracker uetTracker;

        private readonly IApplicationLifetime applicationLifetime;

        /// <summary>
        /// The constructor only assigns and checks no argument, so a null service is stored as
        /// given and shows up later, when Create or the director uses it.
        /// </summary>
        public UwpPdfEditorPostLoadActionsDirectorFactory(
            IMicrosoftStore store,
            ApplicationMode appMode,
            UwpBanderolsViewModel banderolsViewModel,
            WhatIsNewFeatures whatIsNewFeatures,
            Dispatcher dispatcher,
            IGeneralPremiumFeatures premiumFeatures,
            IGoPremiumConfigurationProvider uwpGoPremiumConfigurationProvider,
            IViewModeConfigurationProvider viewModeConfigurationProvider,
            IManageAccount manageAccount,
            ITrialAvailability trialAvailability,
            IPromotionsPanelViewModel promotionsViewModel,
            IPostLoadActionsDirectorSettings settings,
            IUpgrader upgrader,
            MSAppNS.TagManager.Providers.InApps.IFeaturedInApp featuredInApp,
            IPdfEditorDialogService pdfDialogsService,
            MSAppNS.DialogServices.IDialogsService dialogService,
            IEmailConsentDialogProvider emailConsentDialogProvider,
            ISharedSettingsRepository officeSuiteSettingsRepository,
            IMSConnectService msConnectService,
            IOnboardingConfigurationProvider onboardingConfigurationProvider,
            IEulaAdmission eulaAdmission,
            IDateTimeProvider dateTimeProvider,
            IGA4Analytics analytics,
            Func<TrackThemeAppliedOnStartupAction> trackThemeAppliedFactory,
            ILogger logger,
            IFunctionalitySupport functionalitySupport,
            IPromotionsVersionConfigProvider promotionsVersionConfigProvider,
            DownloadPromotionsAction downloadPromotionsAction,
            IUetTracker uetTracker,
            IApplicationLifetime applicationLifetime)
        {
            this.store = store;
            this.appMode = appMode;
            this.banderolsViewModel = banderolsViewModel;
            this.whatIsNewFeatures = whatIsNewFeatures;
            this.dispatcher = dispatcher;
            this.premiumFeatures = premiumFeatures;
            this.uwpGoPremiumConfigurationProvider = uwpGoPremiumConfigurationProvider;
            this.viewModeConfigurationProvider = viewModeConfigurationProvider;
            this.manageAccount = manageAccount;
            this.trialAvailability = trialAvailability;
            this.promotionsViewModel = promotionsViewModel;
            this.settings = settings;
            this.upgrader = upgrader;
            this.featuredInApp = featuredInApp;
            this.pdfDialogsService = pdfDialogsService;
            this.dialogService = dialogService;
            this.emailConsentDialogProvider = emailConsentDialogProvider;
            this.officeSuiteSettingsRepository = officeSuiteSettingsRepository;
            this.msConnectService = msConnectService;
            this.onboardingConfigurationProvider = onboardingConfigurationProvider;
            this.eulaAdmission = eulaAdmission;
            this.analytics = analytics;
            this.trackThemeAppliedFactory = trackThemeAppliedFactory;
            this.logger = logger;
            this.functionalitySupport = functionalitySupport;
            this.promotionsVersionConfigProvider = promotionsVersionConfigProvider;
            this.downloadPromotionsAction = downloadPromotionsAction;
            this.dateTimeProvider = dateTimeProvider;
            this.uetTracker = uetTracker;
            this.applicationLifetime = applicationLifetime;
        }

        /// <summary>
        /// Every call builds fresh WhatIsNew, tip and promotions actions for the given language and
        /// a fresh theme-tracking action from the factory delegate. The download-promotions action
        /// is a single shared instance reused by every director.
        /// </summary>
        public IPostLoadActionDirector Create(string fourLetterISOLanguageName, bool isFirstModuleLaunch)
        {
            // The language lives only in this action, not on the factory, so directors built with
            // different languages each keep their own.
            var whatIsNew = new WhatIsNewAction(whatIsNewFeatures, fourLetterISOLanguageName);
            // The premium flag is read once here, so a change in mode after Create does not reach
            // this tip action.
            var tipOfTheDay = new UwpPdfExtraTipOfTheDayAction(pdfDialogsService, appMode.IsPremium);
            var downloadPromotions = downloadPromotionsAction;

            // When the settings do not subscribe to promotions, null is passed through as the
            // promotions action, so the director must treat a null action as one to skip.
            var promotions = settings.SubscribeForPromotions ? new PromotionsAction(promotionsViewModel, new PromotionsAdmission(), fourLetterISOLanguageName) : null;

            // Arguments are positional, and whatIsNew, tipOfTheDay, downloadPromotions, promotions
            // and the theme action all fill IAction parameters, so swapping any two of them still
            // compiles but binds each action to the wrong parameter. featuredInApp goes in as the
            // provider, not its value, and pdfDialogsService sits near the end, apart from
            // dialogService.
            return new UwpPdfEditorPostLoadActionsDirector(appMode, dispatcher, whatIsNew, tipOfTheDay, downloadPromotions, promotions, trackThemeAppliedFactory(), premiumFeatures, banderolsViewModel, store, uwpGoPremiumConfigurationProvider, viewModeConfigurationProvider, trialAvailability, upgrader, manageAccount, featuredInApp, dialogService, emailConsentDialogProvider, officeSuiteSettingsRepository, eulaAdmission, msConnectService, isFirstModuleLaunch, onboardingConfigurationProvider, analytics, pdfDialogsService, dateTimeProvider, logger, functionalitySupport, uetTracker, applicationLifetime);
        }
    }
}
