/*
 * Configures the shared login wizard for this app and adds a mandatory-login mode. OnDialogOpened
 * reads the label and mandatory flag from LoginDialogParameters, and these two fields then steer
 * IsCloseEnabled, CanClose and OnRequestClose. When login is mandatory, closing the dialog asks
 * the user to confirm leaving and, on confirmation, ends the process; the dialog's code-behind
 * calls CanClose for this. The Create overrides build this app's step view models for account
 * selection, account creation and the Apple, Facebook and Google logins, passing the injected
 * services kept in the fields below.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using Pdf.Localization.Resources;

using MSAppNS.AppMode;
using MSAppNS.AppMode.Purchases;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.Login;
using MSAppNS.Controls.Dialogs.Login.CreateAccount;
using MSAppNS.Controls.Dialogs.Login.OneOff;
using MSAppNS.Controls.Dialogs.Login.SelectLogin;
using MSAppNS.Controls.Dialogs.Login.WebLogin;
using MSAppNS.Help;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Partners;
using MSAppNS.Utils.Analytics;
using QuareFen.MSConnect.SingleSign;
using QuareFen.Authorization.AppleApi;
using QuareFen.Authorization.FacebookApi;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using MSAppNS;

using MSAppNS.DialogServices;

using PDFCommon.Utils;
using MSAppNS.Utils;

namespace PDFEditorApp.Dialogs.LogIn
{
    internal class PdfExtraLogInDialogViewModel : LoginDialogViewModel
    {
        /// <summary>
        /// Copies of the injected services, kept so the step factories below can hand them to each
        /// step view model; the base class receives them too.
        /// </summary>
        private readonly ILogger logger;
        private readonly IPurchaseVerifier purchaseVerifier;
        private readonly IMSConnectService msConnect;
        private readonly ILoginDataHandler loginDataHandler;
        private readonly IGoogleClientId googleClientId;
        private readonly Func<FacebookAuthorization> facebookAuthorizationFactory;
        private readonly Func<AppleAuthorization> appleAuthorizationFactory;
        private readonly IApplicationMode applicationMode;
        private readonly IBackToAppProtocolService backToAppProtocolService;

        /// <summary>
        /// Label from the dialog parameters, sent with the mandatory-login analytics event on
        /// close.
        /// </summary>
        private string label;

        /// <summary>
        /// True when the dialog was opened as a mandatory login; false by default and when the
        /// parameters are not LoginDialogParameters.
        /// </summary>
        private bool isLoginMandatory;

        public PdfExtraLogInDialogViewModel(
            ILogger logger,
            IPartnerProvider partnerProvider,
            IPurchaseVerifier purchaseVerifier,
            IGA4Analytics ga4Analytics,
            IAppInfo appInfo,
            IMSConnectService msConnect,
            ILoginDataHandler loginDataHandler,
            IOneOffDetails oneOffDetails,
            IGoogleClientId googleClientId,
            Func<ISingleSignStore> singleSignStoreFactory,
            IEmailConsentDialogProvider emailConsentDialogProvider,
            Func<FacebookAuthorization> facebookAuthorizationFactory,
            Func<AppleAuthorization> appleAuthorizationFactory,
            IApplicationMode applicationMode,
            HelpCenter helpCenter,
            IBackToAppProtocolService backToAppProtocolService)
            : base(logger, partnerProvider, purchaseVerifier, msConnect, loginDataHandler, oneOffDetails, googleClientId, ga4Analytics, appInfo, singleSignStoreFactory, emailConsentDialogProvider, facebookAuthorizationFactory, appleAuthorizationFactory, helpCenter, applicationMode, backToAppProtocolService)
        {
            // Sets the base field invalidOneOffDialogMessage to this app's localized one-off
            // message.
            invalidOneOffDialogMessage = PdfStrings.OneOffDialogMessage;
            this.logger = logger;
            this.purchaseVerifier = purchaseVerifier;
            this.msConnect = msConnect;
            this.loginDataHandler = loginDataHandler;
            this.googleClientId = googleClientId;
            this.facebookAuthorizationFactory = facebookAuthorizationFactory;
            this.applicationMode = applicationMode;
            this.appleAuthorizationFactory = appleAuthorizationFactory;
            this.backToAppProtocolService = backToAppProtocolService;
        }

        public override IWizardStep CurrentStep
        {
            get => base.CurrentStep;
            protected set
            {
                base.CurrentStep = value;
                // IsCloseEnabled depends on the current step's Id, so every step change
                // re-notifies bindings.
                RaisePropertyChanged(nameof(IsCloseEnabled));
            }
        }

        public bool IsCloseEnabled
        {
            get
            {
                if (this.isLoginMandatory == true)
                {
                    // In mandatory mode the close control is enabled only on the step with Id
                    // "AccountNotVerified"; a null step gives false.
                    return string.Equals(this.CurrentStep?.Id, "AccountNotVerified");
                }
                else
                {
                    return true;
                }
            }
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            if (parameters is LoginDialogParameters loginDialogParameters)
            {
                label = loginDialogParameters.Label;
                isLoginMandatory = loginDialogParameters.IsLoginMandatory;
            }

            // The fields are set first, then the base handler runs for every parameter type.
            base.OnDialogOpened(parameters);
        }

        /// <summary>
        /// Called by the dialog's code-behind on a close request; returns true to let the dialog
        /// close. Outside mandatory mode it returns true without asking.
        /// </summary>
        internal bool CanClose()
        {
            if (isLoginMandatory)
            {
                var isUserSure = MSMessageBox.Show(
                        "Exit the application?",
                        MSAppNS.MSApplication.ApplicationName,
                        MSMessageBoxButton.OCButtons,
                        MSMessageBoxImage.Warning) == MSMessageBoxResult.OC;

                if (isUserSure)
                {
                    // Exit is queued at ApplicationIdle priority rather than run inline, so this
                    // method still returns true and the current close handling finishes before the
                    // process ends with code 0.
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() => { Environment.Exit(0); }),
                        DispatcherPriority.ApplicationIdle);
                }

                // False keeps the dialog open when the user does not confirm with OC.
                return isUserSure;
            }

            return true;
        }

        /// <summary>
        /// The account-selection and account-creation steps get their back step from the caller,
        /// while the Apple, Facebook and Google steps below use the current step's Id, so
        /// CurrentStep must be set when those run.
        /// </summary>
        protected override SelectLoginViewModel CreateSelectLoginViewModel(string backStep)
        {
            return new SelectLoginViewModelUpdate2023(this, backStep, this.msConnect, this.loginDataHandler, this.logger, this.purchaseVerifier, this.ga4Analytics, clickedBy, this.singleSignStoreFactory, this.emailConsentDialogProvider, this.applicationMode);
        }

        protected override CreateAccountViewModel GetCreateAccountViewModel(string backStep)
        {
            return new CreateAccountViewModelUpdate2023(this, backStep, msConnect, loginDataHandler, logger, purchaseVerifier, ga4Analytics, this.appInfo, this.singleSignStoreFactory, this.emailConsentDialogProvider, clickedBy, applicationMode, this.description);
        }

        protected override AppleLoginViewModel CreateAppleLoginViewModel()
        {
            return new AppleLoginViewModel(this, CurrentStep.Id, this.msConnect, this.loginDataHandler, this.logger, this.purchaseVerifier, this.ga4Analytics, this.clickedBy, this.singleSignStoreFactory, this.appleAuthorizationFactory, this.emailConsentDialogProvider, this.applicationMode, backToAppProtocolService);
        }

        protected override FacebookLoginViewModel CreateFacebookLoginViewModel()
        {
            return new FacebookLoginViewModel(this, CurrentStep.Id, this.msConnect, this.loginDataHandler, this.logger, this.purchaseVerifier, this.ga4Analytics, this.clickedBy, this.singleSignStoreFactory, this.facebookAuthorizationFactory, this.emailConsentDialogProvider, this.applicationMode, backToAppProtocolService);
        }

        protected override GoogleLoginViewModel CreateGoogleLoginViewModel()
        {
            return new GoogleLoginViewModel(this, CurrentStep.Id, this.googleClientId, this.msConnect, this.loginDataHandler, this.logger, this.purchaseVerifier, this.ga4Analytics, this.clickedBy, this.singleSignStoreFactory, this.emailConsentDialogProvider, this.applicationMode, backToAppProtocolService);
        }

        /// <summary>
        /// In mandatory mode closing ends onboarding: SettingsHelper.OnboardingStarted is reset and
        /// the finish event is tracked with the stored label before the base handles the result.
        /// </summary>
        protected override void OnRequestClose(IDialogResult dialogResult)
        {
            if (isLoginMandatory)
            {
                SettingsHelper.OnboardingStarted = false;
                this.ga4Analytics.TrackMandatoryLoginFinished(label);
            }

            base.OnRequestClose(dialogResult);
        }
    }
}
