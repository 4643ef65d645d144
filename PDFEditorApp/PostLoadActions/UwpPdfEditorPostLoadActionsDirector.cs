/*
 * Adapts the Microsoft Store post-load action sequence for the PDF editor. The constructor passes
 * almost every dependency straight to the base director and keeps the PDF dialog service for
 * itself. The two overrides send the expired-subscription and welcome dialogs through that
 * service. The welcome dialog is skipped in premium mode, when the named cross-process mutex was
 * not newly created, or when the permission checker says no. Otherwise it is shown and marked as
 * displayed, and the method returns true.
 */
using System.Windows.Threading;

using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.GoPremium.GoPremiumConfigProvider;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Controls.Dialogs.Welcome;

using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.WindowsStore.Uet;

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
using OfficeSuite;
using MSAppNS.TagManager.Providers.ViewMode;
using MSAppNS.AppMode;
using MSAppNS.TagManager.Providers.Promotions;
using MSAppNS.Promotions.UI;
using QuareFen.MSConnect;

namespace PDFEditorApp.PostLoadActions
{
    public class UwpPdfEditorPostLoadActionsDirector : MicrosoftStorePostLoadActionsDirector
    {
        private readonly IPdfEditorDialogService pdfDialogsService;

        /// <summary>
        /// The base receives the result of featuredInApp.GetFeaturedInApp() at construction time,
        /// not the provider itself. pdfDialogsService is not passed to the base.
        /// </summary>
        public UwpPdfEditorPostLoadActionsDirector(
            MSAppNS.AppMode.ApplicationMode appMode,
            Dispatcher dispatcher,
            IAction whatIsNew,
            IAction tipOfTheDay,
            IAction downloadPromotions,
            IAction promotions,
            IAction trackThemeAppliedOnStartup,
            IGeneralPremiumFeatures premiumFeatures,
            UwpBanderolsViewModel banderolsViewModel,
            IMicrosoftStore store,
            IGoPremiumConfigurationProvider uwpGoPremiumConfigurationProvider,
            IViewModeConfigurationProvider viewModeConfigurationProvider,
            ITrialAvailability trialAvailability,
            IUpgrader upgrader,
            IManageAccount manageAccount,
            MSAppNS.TagManager.Providers.InApps.IFeaturedInApp featuredInApp,
            MSAppNS.DialogServices.IDialogsService dialogsService,
            IEmailConsentDialogProvider emailConsentDialogProvider,
            ISharedSettingsRepository officeSuiteSettingsRepository,
            IEulaAdmission eulaAdmission,
            IMSConnectService msConnectService,
            bool isFirstModuleLaunch,
            IOnboardingConfigurationProvider onboardingConfigurationProvider,
            IGA4Analytics analytics,
            IPdfEditorDialogService pdfDialogsService,
            IDateTimeProvider dateTimeProvider,
            ILogger logger,
            IFunctionalitySupport functionalitySupport,
            IUetTracker uetTracker,
            IApplicationLifetime applicationLifetime)
            : base(appMode, dispatcher, whatIsNew, tipOfTheDay, downloadPromotions, promotions, trackThemeAppliedOnStartup, premiumFeatures, banderolsViewModel, store, uwpGoPremiumConfigurationProvider, viewModeConfigurationProvider, trialAvailability, upgrader, manageAccount, dialogsService, featuredInApp.GetFeaturedInApp(), eulaAdmission, emailConsentDialogProvider, officeSuiteSettingsRepository, msConnectService, isFirstModuleLaunch, onboardingConfigurationProvider, analytics, logger, functionalitySupport, dateTimeProvider, uetTracker, applicationLifetime)
        {
            // This service is kept only for the two overrides below.
            this.pdfDialogsService = pdfDialogsService;
        }

        /// <summary>
        /// Replaces the base expired-dialog behaviour with the UWP subscription-expired dialog from
        /// the PDF dialog service.
        /// </summary>
        protected override void ShowExpiredDialog()
        {
            pdfDialogsService.ShowUwpSubscriptionExpiredDialog();
        }

        /// <summary>
        /// Returns true only on the path where the welcome dialog was actually shown. Every skip
        /// path returns false.
        /// </summary>
        protected override bool ShowWelcomeDialog()
        {
            // The premium check comes first, so premium users never create the mutex or consult
            // the permission checker.
            if (_applicationMode.IsPremium)
            {
                return false;
            }

            // The mutex name is a fixed string, so every process running this code asks for the
            // same name. The using block disposes the mutex on every return path, including the
            // early returns.
            using (var mutex = new CrossProcessSynchronizationMutex(string.Format("0C685688-46C6-4DFE-999F-2FE0097E9D69 : {0}", "OfficeSuite Welcome")))
            {
                // When CreatedNew is false, the name was already taken, so this instance backs off
                // and does not show a second welcome dialog.
                if (!mutex.CreatedNew)
                {
                    return false;
                }

                var welcomePermissionChecker = new WelcomeDialogPermissionChecker();

                if (welcomePermissionChecker.ShouldDisplay())
                {
                    pdfDialogsService.ShowWelcomeDialog();
                    // The display is recorded only after ShowWelcomeDialog returns. If that call
                    // throws, the dialog is not marked as displayed.
                    welcomePermissionChecker.MarkAsDisplayed();

                    return true;
                }

                return false;
            }
        }
    }
}
