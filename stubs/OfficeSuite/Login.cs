/*
 * Stand-in for the maker's sign-in wizard (MSAppNS.Controls.Dialogs.Login.*): the wizard's view
 * model and its pages (choose a sign-in, create an account, Apple, Facebook and Google sign-in).
 * Signing in belongs to the account service, which is not here: the pages only step between one
 * another, so the wizard ends with the user still signed out.
 */
using MSAppNS.AppMode;
using MSAppNS.AppMode.Purchases;
using MSAppNS.Controls.Dialogs.EmailConsent;
using MSAppNS.Controls.Dialogs.Login.CreateAccount;
using MSAppNS.Controls.Dialogs.Login.OneOff;
using MSAppNS.Controls.Dialogs.Login.SelectLogin;
using MSAppNS.Controls.Dialogs.Login.WebLogin;
using MSAppNS.DialogServices;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.Help;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Partners;
using MSAppNS.Utils.Analytics;
using Prism.Mvvm;
using QuareFen.Authorization.AppleApi;
using QuareFen.Authorization.FacebookApi;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.MSConnect.SingleSign;

namespace MSAppNS.Controls.Dialogs.Login
{
    public interface ILoginDataHandler
    {
    }

    /// <summary>
    /// Keeps what a sign-in returns; with the account service not here, none comes back.
    /// </summary>
    public class LoginDataHandler : ILoginDataHandler
    {
    }

    /// <summary>
    /// A page of the sign-in wizard.
    /// </summary>
    public abstract class LoginStepViewModel(IStepTransition stepTransition, string backStep) : BindableBase, IWizardStep
    {
        public abstract string Id { get; }
    }

    /// <summary>
    /// The sign-in wizard: it opens on the page that lists the ways to sign in.
    /// </summary>
    public abstract class LoginDialogViewModel : WizardViewModel
    {
        protected readonly ILogger logger;
        protected readonly IGA4Analytics ga4Analytics;
        protected readonly IAppInfo appInfo;
        protected readonly Func<ISingleSignStore> singleSignStoreFactory;
        protected readonly IEmailConsentDialogProvider emailConsentDialogProvider;
        protected string clickedBy;
        protected string description;
        protected string invalidOneOffDialogMessage;

        protected LoginDialogViewModel(ILogger logger, IPartnerProvider partnerProvider, IPurchaseVerifier purchaseVerifier,
            IMSConnectService msConnect, ILoginDataHandler loginDataHandler, IOneOffDetails oneOffDetails, IGoogleClientId googleClientId,
            IGA4Analytics ga4Analytics, IAppInfo appInfo, Func<ISingleSignStore> singleSignStoreFactory,
            IEmailConsentDialogProvider emailConsentDialogProvider, Func<FacebookAuthorization> facebookAuthorizationFactory,
            Func<AppleAuthorization> appleAuthorizationFactory, HelpCenter helpCenter, IApplicationMode applicationMode,
            IBackToAppProtocolService backToAppProtocolService)
        {
            this.logger = logger;
            this.ga4Analytics = ga4Analytics;
            this.appInfo = appInfo;
            this.singleSignStoreFactory = singleSignStoreFactory;
            this.emailConsentDialogProvider = emailConsentDialogProvider;
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            if (parameters is LoginDialogParameters loginParameters)
            {
                clickedBy = loginParameters.ClickedBy;
                description = loginParameters.Description;
            }

            InitializeFirstStep(SelectLoginViewModel.StepId);
        }

        protected override IWizardStep CreateStepViewModel(string stepId)
        {
            return stepId switch
            {
                SelectLoginViewModel.StepId => CreateSelectLoginViewModel(null),
                CreateAccountViewModel.StepId => GetCreateAccountViewModel(SelectLoginViewModel.StepId),
                AppleLoginViewModel.StepId => CreateAppleLoginViewModel(),
                FacebookLoginViewModel.StepId => CreateFacebookLoginViewModel(),
                GoogleLoginViewModel.StepId => CreateGoogleLoginViewModel(),
                _ => throw new ArgumentException("Not supported step", nameof(stepId))
            };
        }

        protected abstract SelectLoginViewModel CreateSelectLoginViewModel(string backStep);

        protected abstract CreateAccountViewModel GetCreateAccountViewModel(string backStep);

        protected abstract AppleLoginViewModel CreateAppleLoginViewModel();

        protected abstract FacebookLoginViewModel CreateFacebookLoginViewModel();

        protected abstract GoogleLoginViewModel CreateGoogleLoginViewModel();
    }
}

namespace MSAppNS.Controls.Dialogs.Login.SelectLogin
{
    public class SelectLoginViewModel(IStepTransition stepTransition, string backStep) : LoginStepViewModel(stepTransition, backStep)
    {
        public const string StepId = "SelectLogin";

        public override string Id => StepId;
    }

    public class SelectLoginViewModelUpdate2023(IStepTransition stepTransition, string backStep, IMSConnectService msConnect,
        ILoginDataHandler loginDataHandler, ILogger logger, IPurchaseVerifier purchaseVerifier, IGA4Analytics ga4Analytics, string clickedBy,
        Func<ISingleSignStore> singleSignStoreFactory, IEmailConsentDialogProvider emailConsentDialogProvider, IApplicationMode applicationMode)
        : SelectLoginViewModel(stepTransition, backStep)
    {
        public System.Windows.Input.ICommand CloseCommand { get; } = new Prism.Commands.DelegateCommand(stepTransition.Finish);
    }
}

namespace MSAppNS.Controls.Dialogs.Login.CreateAccount
{
    public class CreateAccountViewModel(IStepTransition stepTransition, string backStep) : LoginStepViewModel(stepTransition, backStep)
    {
        public const string StepId = "CreateAccount";

        public override string Id => StepId;
    }

    public class CreateAccountViewModelUpdate2023(IStepTransition stepTransition, string backStep, IMSConnectService msConnect,
        ILoginDataHandler loginDataHandler, ILogger logger, IPurchaseVerifier purchaseVerifier, IGA4Analytics ga4Analytics, IAppInfo appInfo,
        Func<ISingleSignStore> singleSignStoreFactory, IEmailConsentDialogProvider emailConsentDialogProvider, string clickedBy,
        IApplicationMode applicationMode, string description)
        : CreateAccountViewModel(stepTransition, backStep)
    {
        public string Description { get; } = description;
    }
}

namespace MSAppNS.Controls.Dialogs.Login.WebLogin
{
    public interface IGoogleClientId
    {
    }

    public class AppleLoginViewModel(IStepTransition stepTransition, string backStep, IMSConnectService msConnect,
        ILoginDataHandler loginDataHandler, ILogger logger, IPurchaseVerifier purchaseVerifier, IGA4Analytics ga4Analytics, string clickedBy,
        Func<ISingleSignStore> singleSignStoreFactory, Func<AppleAuthorization> appleAuthorizationFactory,
        IEmailConsentDialogProvider emailConsentDialogProvider, IApplicationMode applicationMode, IBackToAppProtocolService backToAppProtocolService)
        : LoginStepViewModel(stepTransition, backStep)
    {
        public const string StepId = "AppleLogin";

        public override string Id => StepId;
    }

    public class FacebookLoginViewModel(IStepTransition stepTransition, string backStep, IMSConnectService msConnect,
        ILoginDataHandler loginDataHandler, ILogger logger, IPurchaseVerifier purchaseVerifier, IGA4Analytics ga4Analytics, string clickedBy,
        Func<ISingleSignStore> singleSignStoreFactory, Func<FacebookAuthorization> facebookAuthorizationFactory,
        IEmailConsentDialogProvider emailConsentDialogProvider, IApplicationMode applicationMode, IBackToAppProtocolService backToAppProtocolService)
        : LoginStepViewModel(stepTransition, backStep)
    {
        public const string StepId = "FacebookLogin";

        public override string Id => StepId;
    }

    public class GoogleLoginViewModel(IStepTransition stepTransition, string backStep, IGoogleClientId googleClientId, IMSConnectService msConnect,
        ILoginDataHandler loginDataHandler, ILogger logger, IPurchaseVerifier purchaseVerifier, IGA4Analytics ga4Analytics, string clickedBy,
        Func<ISingleSignStore> singleSignStoreFactory, IEmailConsentDialogProvider emailConsentDialogProvider, IApplicationMode applicationMode,
        IBackToAppProtocolService backToAppProtocolService)
        : LoginStepViewModel(stepTransition, backStep)
    {
        public const string StepId = "GoogleLogin";

        public override string Id => StepId;
    }
}

namespace MSAppNS.Controls.Dialogs.Login.OneOff
{
    public interface IOneOffDetails
    {
    }
}

namespace MSAppNS.Help
{
    /// <summary>
    /// The help pages the dialogs link to.
    /// </summary>
    public class HelpCenter
    {
    }
}

namespace MSAppNS.DialogServices.Parameters
{
    /// <summary>
    /// Opens the sign-in wizard: who asked, the text it shows, and whether signing in is required.
    /// </summary>
    public class LoginDialogParameters(string clickedBy, string label, bool isLoginMandatory, string description = null) : IDialogParameters
    {
        public string ClickedBy { get; } = clickedBy;

        public string Label { get; } = label;

        public bool IsLoginMandatory { get; } = isLoginMandatory;

        public string Description { get; } = description;
    }
}
