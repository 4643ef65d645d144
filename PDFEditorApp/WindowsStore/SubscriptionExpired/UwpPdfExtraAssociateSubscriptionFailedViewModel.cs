/*
 * The Store wizard's step shown when the Store purchase could not be tied to the user's account
 * (or belongs to another user): it offers the help page and ends the wizard.
 */
using System.Windows.Input;
using MSAppNS.Controls.Dialogs;
using MSAppNS.Help;
using Prism.Commands;
using Prism.Mvvm;
using QuareFen.Core.Contracts.Interfaces;

namespace PDFEditorApp.WindowsStore.SubscriptionExpired
{
	public class UwpPdfExtraAssociateSubscriptionFailedViewModel : BindableBase, IWizardStep
	{
		public UwpPdfExtraAssociateSubscriptionFailedViewModel(IStepTransition stepTransition, object arguments, ILogger logger, HelpCenter helpCenter)
		{
			Arguments = arguments;
			HelpCenter = helpCenter;
			CloseCommand = new DelegateCommand(stepTransition.Finish);
		}

		public string Id => "AssociateSubscriptionFailed";

		public object Arguments { get; }

		public HelpCenter HelpCenter { get; }

		public ICommand CloseCommand { get; }
	}
}
