/*
 * The window for the locked-feature prompt and a factory that creates it. The window builds its
 * view model from services resolved through the global ServiceLocator. It then closes itself once
 * the view model raises a property change while PerformClose is true.
 */
using System.Windows;
using System.Windows.Controls;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.LockedFeatures;
using MSAppNS.Utils.Analytics;
using CommonServiceLocator;

namespace PDFEditorApp.WindowsStore.LockedFeatures
{
	/// <summary>
	/// Interaction logic for UwpLockedFeatureDialog.xaml
	/// </summary>
	public partial class UwpLockedFeatureDialog : TileWindow
	{
		public UwpLockedFeatureDialog(LockedFeatureViewModel lockedFeature)
		{
			InitializeComponent();

			// The services are resolved each time a window is built, so the container must have
			// them registered before the first prompt.
			DataContext = new LockedFeaturePromptViewModel(
				lockedFeature,
				ServiceLocator.Current.GetInstance<IGA4Analytics>(),
				ServiceLocator.Current.GetInstance<ITrialAvailability>(),
				ServiceLocator.Current.GetInstance<IApplicationMode>());

			// The prompt asks to close by setting PerformClose, on upgrade as on continue.
			var prompt = (LockedFeaturePromptViewModel)DataContext;
			// The handler runs for every property change and checks PerformClose itself, so
			// changes to other properties never close the window.
			prompt.PropertyChanged += (_, _) =>
			{
				if (prompt.PerformClose)
					Close();
			};
		}
	}
	
	public class UwpLockedFeatureDialogFactory : ILockedFeatureDialogFactory
	{
		public TileWindow Create(LockedFeatureViewModel lockedFeature, TriggeredBySource triggeredBy = TriggeredBySource.LockedFeature)
		{
			// A new window per call; the view model always tags its analytics flow with
			// TriggeredBySource.LockedFeature.
			return new UwpLockedFeatureDialog(lockedFeature);
		}
	}
}
