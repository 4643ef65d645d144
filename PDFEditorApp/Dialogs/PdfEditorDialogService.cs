/*
 * Shows the editor's own dialogs over the main window: each dialog window gets its view model
 * from the container, is opened with its parameters, and hands its result to the caller's callback
 * when the view model asks to close. The framework's dialogs come from the PDF dialog service it
 * extends. Files made from images or the clipboard are created by the main window.
 */
using System.Windows;
using CommonServiceLocator;
using MSAppNS;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.Controls.Dialogs.Welcome;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using PDFCommon;
using PDFEditorApp.Dialogs.LogIn;
using PDFEditorApp.Dialogs.MultiplePlans;
using PDFEditorApp.Dialogs.MultiplePlans.FaceliftedPlans;
using PDFEditorApp.Dialogs.MultiplePlans.FallbackPlan;
using PDFEditorApp.Dialogs.MultiplePlans.Pricelist2026;
using PDFEditorApp.Dialogs.MultiplePlans.UpgradePlan;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.Dialogs.Results;
using PDFEditorApp.GoPremium;
using PDFEditorApp.InApps;
using PDFEditorApp.PubSubEvents;
using PDFEditorApp.ViewModels;
using PDFEditorApp.Views.FileMenu.Home;
using PDFEditorApp.WindowsStore.GoPremium;
using PDFEditorApp.WindowsStore.SubscriptionExpired;
using PDFEditorApp.WindowsStore.TipOfTheDay;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.DialogServices;
using PDFEditorApp.TagManager.Configurations;
using MSAppNS.WebServices;

namespace PDFEditorApp.Dialogs
{
    /// <summary>
    /// Each dialog is shown modally through the static Show. The Tasks returned by the Show methods
    /// are already complete by the time they are returned, because ShowDialog has blocked until the
    /// window closed.
    /// </summary>
    public class PdfEditorDialogService : PdfDialogService, IPdfEditorDialogService
    {
        /// <summary>
        /// Dependencies are resolved through ServiceLocator at call time, so the container must be
        /// set up before any dialog is shown.
        /// </summary>
        public PdfEditorDialogService()
        {
        }

        public void ShowToolsDialog(ToolsDialogParameters parameters, Action<IDialogResult> callback)
        {
            // The tools dialog closes when a tool is picked from it.
            var dialog = new ToolsDialog();
            // The event is taken from the aggregator supplied in the parameters, so whoever
            // publishes ToolsDialogClosedEvent there closes this window.
            var closedEvent = parameters.Messenger.GetEvent<ToolsDialogClosedEvent>();
            // The delegate is kept in a variable so that Unsubscribe gets the same instance that
            // Subscribe received.
            Action close = dialog.Close;
            closedEvent.Subscribe(close);
            // Unsubscribing on Closed stops later events from calling Close on a window that is
            // already gone.
            dialog.Closed += (_, _) => closedEvent.Unsubscribe(close);
            // The parameters object is passed in the view model position. It is not DialogAware,
            // so it becomes the DataContext and the view binds to its features and commands
            // directly. The callback always receives null.
            Show(dialog, parameters, null, callback);
        }

        public void ShowCreateFileFromClipboardProgressDialog(IDialogParameters parameters, Action<IDialogResult> callback)
        {
            // The parameters are not used, and this code shows no window. CreateFile is async
            // void, so this returns before the file exists; the callback reports the outcome
            // later.
            CreateFile(window => window.CreateFileFromClipboard(), callback);
        }

        public void ShowCreateFileFromScannerProgressDialog(CreateFileFromImageParameters parameters, Action<IDialogResult> callback)
        {
            CreateFile(window => window.CreateFileFromImages(parameters.SourceFiles, parameters.HorizontalDpi, parameters.VerticalDpi), callback);
        }

        public void ShowSuccessWithMandatoryLogInDialog(string source)
        {
            // Identical to ShowLogInDialog except for the last LoginDialogParameters argument,
            // which is true here.
            Show<PdfExtraLogInDialog, PdfExtraLogInDialogViewModel>(new LoginDialogParameters(source, null, true));
        }

        public override void ShowLogInDialog(string clickedBy)
        {
            Show<PdfExtraLogInDialog, PdfExtraLogInDialogViewModel>(new LoginDialogParameters(clickedBy, null, false));
        }

        public void ShowMandatoryPaymentDialog(PaymentDialogParameters parameters, Action<IDialogResult> callback, WindowStartupLocation startupLocation)
        {
            // Unlike the generic Show, the window is made here so that its startup location can be
            // set before it opens.
            Show(new TileWindow { WindowStartupLocation = startupLocation }, Resolve<StripeMandatorySignInPaymentDialogViewModel>(), parameters, callback);
        }

        /// <summary>
        /// Offers the ultimate plan at its price; with no price for it there is no offer.
        /// </summary>
        public async Task ShowFallbackPaymentDialog(GA4UserFlowData userFlowData)
        {
            // Only the ultimate in-app is priced. If the pricing service returns no plan for it,
            // nothing is shown.
            var inApp = Resolve<IInAppsConfigProvider>().GetInAppsConfig().InAppUltimate;
            var plan = (await Resolve<IPricingInfoService>().GetPlansInfo([inApp])).GetPlan(inApp);
            // Awaiting Show completes only after the dialog has closed, because ShowDialog blocks
            // inside it.
            if (plan != null)
                await Show<TileWindow, FallbackPlanDialogViewModel>(new FallbackDialogParameters(plan, inApp, userFlowData));
        }

        public Task ShowPricelist2026Dialog(string clickedBy, GA4UserFlowData userFlowData)
        {
            return Show<Pricelist2026Dialog, Pricelist2026DialogViewModel>(new PaywallDialogParameters(clickedBy, userFlowData));
        }

        public Task ShowFaceliftedPlansDialog(string clickedBy, GA4UserFlowData userFlowData)
        {
            return Show<FaceliftedPlansDialog, FaceliftedPlansDialogViewModel>(new PaywallDialogParameters(clickedBy, userFlowData));
        }

        public Task ShowPlansDialog(string clickedBy, GA4UserFlowData userFlowData)
        {
            // Reuses the facelifted window with ClassicPlansDialogViewModel. The classic dialog
            // differs only in the in-apps it prices and its screen name.
            return Show<FaceliftedPlansDialog, ClassicPlansDialogViewModel>(new PaywallDialogParameters(clickedBy, userFlowData));
        }

        public Task ShowUpgradePremiumToUltimateDialog(string clickedBy, GA4UserFlowData userFlowData)
        {
            return Show<UpgradeToUltimateDialog, UpgradeToUltimateDialogViewModel>(new UpgradeToUltimateDialogParameters(clickedBy, userFlowData));
        }

        /// <summary>
        /// Offers again the plans of the multiple-plans dialog, each with a trial if it may start one.
        /// </summary>
        public Task ShowPDFWpfSubscriptionExpiredDialog()
        {
            var inAppsProvider = Resolve<IWpfPdfExtraMultiInAppsProvider>();
            var inApps = inAppsProvider.GetMultiplePlansInApps();
            var trialAvailability = Resolve<ITrialAvailability>();
            // A key missing from the configuration gives a null plan. "oneoff" never gets a trial.
            // For example, "yearly" with CanStartTrial true gives PlanInfo(inApp, true), and with
            // CanStartTrial false it gives PlanInfo(inApp, false).
            PlanInfo Plan(string key) => inApps.TryGetValue(key, out var inApp) ? new PlanInfo(inApp, key != "oneoff" && trialAvailability.CanStartTrial(inApp)) : null;
            // YearlyAlternative is filled from the "monthly" key, while
            // UltimatePersonalAlternative uses its own key name.
            return Show<TileWindow, PdfExtraWpfSubscriptionExpiredDialogViewModel>(new PdfExtraMultiplePlansDialogParameters
            {
                UltimatePersonal = Plan("ultimatePersonal"),
                Yearly = Plan("yearly"),
                OneOff = Plan("oneoff"),
                UltimatePersonalAlternative = Plan("ultimatePersonalAlternative"),
                YearlyAlternative = Plan("monthly"),
                DiscountCode = inAppsProvider.GetDiscountCode(),
            });
        }

        public override void ShowUwpSubscriptionExpiredDialog()
        {
            // Opens with null parameters, so the view model gets nothing from OnDialogOpened.
            Show<UwpPdfExtraSubscriptionExpiredDialog, UwpPdfExtraSubscriptionExpiredWizardViewModel>(null);
        }

        public void ShowWelcomeDialog()
        {
            Show<TileWindow, WelcomeDialogViewModel>(null);
        }

        public void ShowRateUsDialog(RateUsParameters parameters)
        {
            Show<TileWindow, RateUsDialogViewModel>(parameters);
        }

        /// <summary>
        /// Windows lets the user, not the app, pick the default PDF app, so this opens that page
        /// of the system settings.
        /// </summary>
        public void ShowDefaultAppDialog(DefaultAppDialogParameters parameters)
        {
            // The parameters are ignored. OpenSafe launches the ms-settings URI, which Windows
            // opens in its Settings app.
            UriUtils.OpenSafe("ms-settings:defaultapps");
        }

        public void ShowUwpGoPremiumDialog(UwpPdfExtraGoPremiumParameters parameters)
        {
            Show<PdfExtraGoPremiumUWPDialog, UwpPdfExtraGoPremiumWizardViewModel>(parameters);
        }

        public void ShowUwpPdfExtraTipOfTheDayDialog(UwpTipOfTheDayDialogParameters parameters)
        {
            Show<UwpPdfExtraTipOfTheDayDialog, UwpTipOfTheDayViewModel>(parameters);
        }

        /// <summary>
        /// Each call asks the container again, so whether a view model is new or shared depends on
        /// how it is registered.
        /// </summary>
        private static T Resolve<T>() => ServiceLocator.Current.GetInstance<T>();

        private Task Show<TWindow, TViewModel>(IDialogParameters parameters, Action<IDialogResult> callback = null)
            where TWindow : Window, new()
        {
            // A new window is created on every call.
            return Show(new TWindow(), Resolve<TViewModel>(), parameters, callback);
        }

        /// <summary>
        /// Opens the window modally over the main window; the view model's close request closes
        /// it, and its result reaches the callback after the window is gone.
        /// </summary>
        private static Task Show(Window window, object viewModel, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            // Stays null when the window is closed without a RequestClose, for example through its
            // close button. The callback then receives null.
            IDialogResult result = null;
            if (viewModel is DialogAware dialogAware)
            {
                // Storing the result before calling Close ensures the callback, which runs after
                // ShowDialog returns, sees the result.
                dialogAware.RequestClose += r =>
                {
                    result = r;
                    window.Close();
                };
                // Called before the window is shown and before DataContext is set. An async
                // OnDialogOpened, such as the paywall's, runs up to its first await here and then
                // finishes while the modal dialog is open.
                dialogAware.OnDialogOpened(parameters);
                window.Closed += (_, _) => dialogAware.OnDialogClosed();
            }

            window.DataContext = viewModel;
            var owner = Application.Current?.MainWindow;
            // The main window becomes the owner only when it exists, is loaded and is not this
            // window itself. Otherwise the dialog opens unowned.
            if (owner != null && owner != window && owner.IsLoaded)
                window.Owner = owner;

            window.ShowDialog();
            callback?.Invoke(result);
            return Task.CompletedTask;
        }

        /// <summary>
        /// async void: any exception from create is logged and not rethrown. The callback always
        /// runs, carrying created true only when create completed.
        /// </summary>
        private static async void CreateFile(Func<PDFMainWindow, Task> create, Action<IDialogResult> callback)
        {
            bool created = false;
            try
            {
                // The file is created by the application's main window, and this method provides
                // no progress window of its own.
                await create(PDFApplication.MainWindow);
                created = true;
            }
            catch (Exception ex)
            {
                Resolve<ILogger>().LogError("Failed to create a file: ", ex);
            }

            callback?.Invoke(new CreateFileFromImageResult(created));
        }
    }
}
