/*
 * Runs the editor's startup work after the app loads: initialization first, then a chain of
 * startup dialogs where each step gets flags saying what has already been shown, so that later
 * dialogs can stand back. The class builds on SideloadingPostLoadActionsDirector, using its core
 * initialization, dialog, tip, account-mode, login, promotion and email-consent steps. It
 * overrides the expired, upgrade-offer, welcome and license-extension hooks. The upgrade offer and
 * welcome dialog are each guarded by a named cross-process mutex and by an admission or permission
 * check. Each of those two dialogs is marked as displayed only after it has been shown.
 */
using PDFEditorApp.Banderols;
using PDFEditorApp.Dialogs;
using PDFEditorApp.TagManager;
using PDFEditorApp.Utils;
using PDFCommon.Utils;
using QuareFen.MSConnect;
using MSAppNS.MSConnect.Upgrade;
using OfficeSuite.Settings;
using MSAppNS.AppMode;
using MSAppNS.ApplicationLifetime;
using MSAppNS.Banderols.UI;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.GoPremium;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.Dialogs.MsiToMsixMigration;
using MSAppNS.Controls.Dialogs.PersonalPromo;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Controls.Dialogs.Trial.TrialConfigProvider;
using MSAppNS.Controls.Dialogs.Trial;
using MSAppNS.Controls.Dialogs.Welcome;
using MSAppNS.DialogServices;
using MSAppNS.EULA;
using MSAppNS.NewFeatures;
using MSAppNS.PostLoadActions;
using MSAppNS.Settings;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.TagManager.Providers.StartupLogin;
using MSAppNS.TagManager.Providers.ViewMode;
using MSAppNS.Utils.Analytics;
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Logging;
using Prism.Events;
using System.Windows.Threading;
using MSAppNS.Utils.Threading;

namespace PDFEditorApp.PostLoadActions;

internal class PdfEditorPostLoadActionsDirector : SideloadingPostLoadActionsDirector
{
    private readonly WpfPdfExtraBanderolsViewModel banderolsViewModel;
    private readonly PdfExtraTagManagerConfigProvider mtmConfigsProvider;
    private readonly PdfEditorDialogService dialogService;
    private readonly PromoProcessor promoProcessor;
    private readonly ReaderModeStateManager readerModeStateManager;
    private readonly UpgradableSubscriptionIdProcessor upgradableSubscriptionIdProcessor;
    /// <summary>
    /// Set from the constructor. When true, the What's New step in ExcecuteActions is skipped.
    /// </summary>
    private readonly bool isFirstModuleLaunch;
    private readonly IGA4Analytics analytics;

    // ReSharper disable once TooManyDependencies
    public PdfEditorPostLoadActionsDirector(
        ApplicationMode appMode,
        MSAppNS.Partners.PartnerName partner,
        Dispatcher dispatcher,
        IAction whatIsNew,
        IAction promotions,
        IAction tipOfTheDay,
        IAction autoLogin,
        IAction autoActivation,
        IAction trackThemeAppliedOnStartup,
        IGeneralPremiumFeatures premiumFeatures,
        WpfPdfExtraBanderolsViewModel banderolsViewModel,
        BanderolsPresenter banderolsPresenter,
        IViewModeConfigurationProvider viewModeConfigurationProvider,
        ITrialAvailability trialAvailability,
        IUpgrader upgrader,
        IPersonalPromoAdmission personalPromoAdmission,
        PdfExtraTagManagerConfigProvider mtmConfigsProvider,
        PdfEditorDialogService dialogService,
        PromoProcessor promoProcessor,
        ReaderModeStateManager readerModeStateManager,
        UpgradableSubscriptionIdProcessor upgradableSubscriptionIdProcessor,
        IInApps inAppsProvider,
        IEmailConsentDialogProvider emailConsentDialogProvider,
        ISharedSettingsRepository sharedSettingsRepository,
        IEulaAdmission eulaAdmission,
        IMSConnectService msConnectService,
        TrialDurationGetter trialDurationGetter,
        MsiCleanupDialogPermissionChecker msiCleanupDialogPermissionChecker,
        bool isFirstModuleLaunch,
        IOnboardingConfigurationProvider onboardingConfigurationProvider,
        IGA4Analytics analytics,
        IApplicationLifetime applicationShutdown,
        ILogger logger,
        IFunctionalitySupport functionalitySupport,
        IDateTimeProvider dateTimeProvider) : base(
        appMode,
        partner,
        dispatcher,
        whatIsNew,
        promotions,
        tipOfTheDay,
        autoLogin,
        autoActivation,
        trackThemeAppliedOnStartup,
        premiumFeatures,
        banderolsViewModel,
        banderolsPresenter,
        mtmConfigsProvider,
        viewModeConfigurationProvider,
        trialAvailability,
        upgrader,
        personalPromoAdmission,
        dialogService,
        mtmConfigsProvider,
        inAppsProvider,
        sharedSettingsRepository,
        emailConsentDialogProvider,
        eulaAdmission,
        msConnectService,
        trialDurationGetter,
        onboardingConfigurationProvider,
        msiCleanupDialogPermissionChecker,
        applicationShutdown,
        logger,
        isFirstModuleLaunch,
        functionalitySupport,
        dateTimeProvider)
    {
        this.banderolsViewModel = banderolsViewModel;
        this.mtmConfigsProvider = mtmConfigsProvider;
        this.dialogService = dialogService;
        this.promoProcessor = promoProcessor;
        this.readerModeStateManager = readerModeStateManager;
        this.upgradableSubscriptionIdProcessor = upgradableSubscriptionIdProcessor;
        this.isFirstModuleLaunch = isFirstModuleLaunch;
        this.analytics = analytics;
    }

    /// <summary>
    /// Initializes the reader mode state before the base core initialization is awaited.
    /// Subscription-id processing and translation setup run only after that await has finished.
    /// </summary>
    protected override async Task ExecuteInitializationActions()
    {
        readerModeStateManager.Initialize();

        await base.ExecuteCoreInitializationActions();

        upgradableSubscriptionIdProcessor.Process();

        InitializeTranslation();
    }

    /// <summary>
    /// Shows one dialog chain per start. A promo dialog ends the chain at once. Otherwise, flags
    /// from the migration, welcome, tip and account-mode steps decide which later dialogs still
    /// run.
    /// </summary>
    protected override async Task ExcecuteActions()
    {
        ShowMandatoryLoginAfterPurchaseDialogIfApplicable();

        base.ExecuteCoreDialogActions();

        // If the promo processor showed a dialog, the method returns here. In that case no
        // welcome, tip, account-mode, What's New, login, promotion or email-consent step runs, and
        // no default-extension analytics are sent.
        if (ShowPdfExtraPromoDialogIfNeeded())
        {
            return;
        }

        bool isMsiMigrationDialogDisplayed = ShowMsiCleanupDialogIfNeeded();
        
        bool isWelcomeDialogDisplayed = false;
        
        var msiCleanupDialogSettings = SharedSettingsRepository.Read<IMsiCleanupDialogSettings>();
        
        // A DisplayCount above zero means the cleanup dialog was shown on some earlier start. The
        // welcome dialog is then never offered again, even when nothing is shown in this run.
        bool isMsiMigrationDialogLaunched = msiCleanupDialogSettings.DisplayCount > 0;
        
        var viewModeConfig = viewModeConfigurationProvider.GetViewModeConfig();
        // Example: no cleanup dialog ever shown (DisplayCount 0), none shown now, and no personal
        // promo, so the welcome dialog is tried. If any one of these conditions fails, the welcome
        // flag stays false.
        if (!isMsiMigrationDialogLaunched && !isMsiMigrationDialogDisplayed && !personalPromoAdmission.HasPersonalPromo)
        {
            isWelcomeDialogDisplayed = ShowWelcomeDialog();
        }
        
        bool isTipOfTheDayDisplayed = await TryShowTipOfTheDay(
            isWelcomeDialogDisplayed,
            isMsiMigrationDialogDisplayed,
            false,
            false);
        
        bool isAnyAccountModeDialogDisplayed = false;
        // Account-mode dialogs are skipped entirely when the cleanup dialog was shown in this run.
        // They still run when only the welcome dialog or the tip was shown, and they get those
        // flags as arguments.
        if (!isMsiMigrationDialogDisplayed)
        {
            isAnyAccountModeDialogDisplayed =
                await base.ShowAccountModeRelatedDialogs(
                    isWelcomeDialogDisplayed,
                    isTipOfTheDayDisplayed,
                    false,
                    false,
                    viewModeConfig,
                    analytics);
        }
        
        bool isWhatIsNewDisplayed = false;
        // What's New needs three things: no cleanup dialog and no welcome dialog in this run, and
        // not the first module launch. On a first launch with nothing else shown, it is still
        // skipped.
        if (!isMsiMigrationDialogDisplayed && !isWelcomeDialogDisplayed && !isFirstModuleLaunch)
        {
            isWhatIsNewDisplayed = await ExecuteWhatIsNew();
        }
        
        // isEulaDisplayed comes from the base class. If any of these flags is true,
        // TryDisplayLoginAtStartup is told that a modal dialog has already appeared.
        bool isAnyRegularModalDialogDisplayed =
            isEulaDisplayed ||
            isWelcomeDialogDisplayed ||
            isTipOfTheDayDisplayed ||
            isAnyAccountModeDialogDisplayed ||
            isWhatIsNewDisplayed ||
            isMsiMigrationDialogDisplayed;
        
        TryDisplayLoginAtStartup(
            isAnyRegularModalDialogDisplayed);

        // Promotions, email consent and the analytics call run after the login step, whatever
        // dialogs were shown, unless the early promo return happened.
        await ExecutePromotions();

        await emailConsentDialogProvider.ExecuteEmailConsent();

        SendDefaultExtensionAnalytics(analytics);
    }

    /// <summary>
    /// If onboarding has started and the user is logged in, the flag is cleared. If the user is not
    /// logged in, the mandatory-login dialog is shown and the flag stays set, so the dialog comes
    /// back on every start until a login happens. When onboarding has not started, nothing is done.
    /// </summary>
    private void ShowMandatoryLoginAfterPurchaseDialogIfApplicable()
    {
        bool onboardingStarted = SettingsHelper.OnboardingStarted;

        if (onboardingStarted && msConnectService.User.IsLogged)
        {
            SettingsHelper.OnboardingStarted = false;
        }
        else if (onboardingStarted && !msConnectService.User.IsLogged)
        {
            dialogService.ShowSuccessWithMandatoryLogInDialog("AfterAppStart");
        }
    }

    protected override void ShowExpiredDialog()
    {
        // The dialog task is not awaited. It is passed to Forget together with the logger, so
        // startup goes on at once.
        dialogService.ShowPDFWpfSubscriptionExpiredDialog().Forget(logger);
    }

    /// <summary>
    /// Returns true only when the premium offers were shown and marked as displayed. It returns
    /// false if another dialog is already up, if the mutex already existed, if admission refuses,
    /// or if showing the offers throws.
    /// </summary>
    protected override async Task<bool> ShowUpgradeOfferDialog(bool isOtherDialogDisplayed)
    {
        if (isOtherDialogDisplayed)
        {
            return false;
        }
        
        // The mutex name joins two fixed strings. Disposal comes from the using declaration, so
        // the mutex is held until the method returns, across both awaits.
        using var gopremiumMutex = new CrossProcessSynchronizationMutex($"{"C9E7B3DA-2C88-46D4-8B7D-1216DA6BF216"} : {"PDF Extra GoPremium"}");

        if (!gopremiumMutex.CreatedNew)
        {
            return false;
        }
        
        var goPremiumAdmission = new GoPremiumAdmission(mtmConfigsProvider.GetGoPremiumConfig());

        if (!goPremiumAdmission.ShouldDisplay())
        {
            return false;
        }
        
        try
        {
            await upgrader.ShowPremiumOffers(false, "App Start", new GA4UserFlowData("Comparison table", TriggeredBySource.Default));

            // Runs only after ShowPremiumOffers completes. If that call throws, the catch logs the
            // error and the offer is not marked as displayed, so admission may allow it again
            // later.
            await goPremiumAdmission.MarkAsDisplayed();

            return true;
        }
        catch (Exception ex)
        {
            Log.WriteError(nameof(PdfEditorPostLoadActionsDirector), $"Failed to show features table with ex: {ex}");
        }

        return false;
    }

    /// <summary>
    /// This override does nothing, so the director shows no license-extension monetization step.
    /// </summary>
    protected override void ShowExtendLicenseMonetizationIfNeeded()
    {
        return;
    }

    /// <summary>
    /// Adds any banderol the promo processor returns, even when no dialog was shown. The return
    /// value is only whether a promo dialog appeared.
    /// </summary>
    private bool ShowPdfExtraPromoDialogIfNeeded()
    {
        PromoResult result = promoProcessor.ProcessPromos();

        if (result.Banderol != null)
        {
            banderolsViewModel.AddBanderol(result.Banderol);
        }

        return result.DialogShowed;
    }

    /// <summary>
    /// Premium users never see the welcome dialog. Otherwise the dialog is shown only when the
    /// named mutex is newly created and the permission checker allows it. MarkAsDisplayed runs
    /// right after ShowWelcomeDialog.
    /// </summary>
    protected override bool ShowWelcomeDialog()
    {
        if (_applicationMode.IsPremium)
        {
            return false;
        }

        using var welcomeMutex = new CrossProcessSynchronizationMutex($"{"0C685688-46C6-4DFE-999F-2FE0097E9D69"} : {"OfficeSuite Welcome"}");

        if (!welcomeMutex.CreatedNew)
        {
            return false;
        }

        var welcomeDialogPermissionChecker = new WelcomeDialogPermissionChecker();

        if (welcomeDialogPermissionChecker.ShouldDisplay())
        {
            dialogService.ShowWelcomeDialog();

            welcomeDialogPermissionChecker.MarkAsDisplayed();

            return true;
        }

        return false;
    }
}
