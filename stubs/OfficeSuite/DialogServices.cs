/*
 * Stand-in for the maker's dialog framework (MSAppNS.DialogServices, which some files import as
 * QuareFen.Framework.Wpf.DialogService): dialog view models that ask to close, wizard view models
 * that step between their pages (MSAppNS.Controls.Dialogs) and the dialog window contract;
 * also the main window's and the print dialog's view model parts (MSAppNS.ViewModels).
 */
using System.Windows;
using MSAppNS.DialogServices;
using Prism.Mvvm;

namespace MSAppNS.DialogServices
{
    public interface IDialogParameters
    {
    }

    public interface IDialogResult
    {
    }

    /// <summary>
    /// A window a dialog is shown in.
    /// </summary>
    public interface IDialogWindow
    {
    }

    /// <summary>
    /// A dialog's view model: told when it opens and closes, and raising RequestClose to end it.
    /// </summary>
    public abstract class DialogAware : BindableBase
    {
        public event Action<IDialogResult> RequestClose;

        public virtual void OnDialogOpened(IDialogParameters parameters)
        {
        }

        public virtual void OnDialogClosed()
        {
        }

        protected void RaiseRequestClose(IDialogResult dialogResult)
        {
            OnRequestClose(dialogResult);
        }

        protected virtual void OnRequestClose(IDialogResult dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }
    }

    public interface IMultiplePlansDialogService
    {
    }

    public interface IUpdateDialogService
    {
    }

    public interface IActivateKeyDialogService
    {
    }

    public interface IPaymentDialogService
    {
        void ShowPaymentDialog(Parameters.PaymentDialogParameters parameters, Action<IDialogResult> onClosed, WindowStartupLocation windowStartupLocation);
    }

    /// <summary>
    /// Whether an engagement dialog (rate us and the like) was already shown in this session.
    /// </summary>
    public interface IEngagementDialogsSessionState
    {
        bool WasEngagementDialogShown { get; set; }
    }

    public class EngagementDialogsSessionState : IEngagementDialogsSessionState
    {
        public bool WasEngagementDialogShown { get; set; }
    }
}

namespace MSAppNS
{
    /// <summary>
    /// The maker's plain dialog window: centred on its owner, not in the taskbar. A window whose
    /// XAML gives it no content shows its view model, through the app's data templates.
    /// </summary>
    public class TileWindow : Window
    {
        public TileWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            SetBinding(ContentProperty, new System.Windows.Data.Binding());
        }
    }
}

namespace MSAppNS.Controls.Dialogs
{
    public interface IWizardStep
    {
        string Id { get; }
    }

    /// <summary>
    /// What a wizard page may ask of its wizard: move to another page, or end the wizard.
    /// </summary>
    public interface IStepTransition
    {
        void GoToState(string stepId, object transitionArguments = null);

        void Finish();
    }

    /// <summary>
    /// A dialog of several pages; CurrentStep is the page shown, built by CreateStepViewModel.
    /// </summary>
    public abstract class WizardViewModel : DialogAware, IStepTransition
    {
        private IWizardStep currentStep;

        public virtual IWizardStep CurrentStep
        {
            get => currentStep;
            protected set => SetProperty(ref currentStep, value);
        }

        protected abstract IWizardStep CreateStepViewModel(string stepId);

        protected void InitializeFirstStep(string stepId)
        {
            CurrentStep = CreateStepViewModel(stepId);
        }

        public virtual void GoToState(string stepId, object transitionArguments = null)
        {
            CurrentStep = CreateStepViewModel(stepId);
        }

        public virtual void Finish()
        {
            RaiseRequestClose(null);
        }
    }

    /// <summary>
    /// Window of a wizard dialog; it stays open while CanClose refuses.
    /// </summary>
    public class WizardDialogBase : TileWindow
    {
        public WizardDialogBase()
        {
            Closing += (_, e) => e.Cancel = !CanClose();
        }

        public bool IsCancel { get; set; }

        protected virtual bool CanClose() => true;
    }

    /// <summary>
    /// A progress window with no end of its own; the Close command closes it.
    /// </summary>
    public class IndeterminateProgressDialog : TileWindow
    {
        public IndeterminateProgressDialog()
        {
            CommandBindings.Add(new System.Windows.Input.CommandBinding(System.Windows.Input.ApplicationCommands.Close, (_, _) => Close()));
        }
    }
}

