/*
 * The locked-feature prompt: a feature the user's mode does not unlock shows the prompt of the
 * build's dialog factory over the owner; the caller goes on only when the user chose to continue
 * from it. The installer build's prompt shows the feature with an Upgrade to the upgrader's offer
 * and offers no continue, so the feature stays locked.
 */
using System.Windows;
using System.Windows.Input;
using MSAppNS;
using MSAppNS.AppLocking.Interfaces;
using MSAppNS.LockedFeatures;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.Utils.Analytics;
using Prism.Commands;

namespace PDFEditorApp.Dialogs.LockedFeatures
{
    public class PdfExtraLockedFeaturesDialogService : ILockedFeatureDialogService
    {
        private readonly IFeatureLocker featureLocker;
        private readonly ILockedFeatureDialogFactory dialogFactory;

        public PdfExtraLockedFeaturesDialogService(IFeatureLocker featureLocker, ILockedFeatureDialogFactory dialogFactory)
        {
            this.featureLocker = featureLocker;
            this.dialogFactory = dialogFactory;
        }

        public LockedFeatureResult ShowLockedFeatureDialogIfNeeded(string featureId, Window owner, TriggeredBySource triggeredBy)
        {
            if (!featureLocker.IsLocked(featureId))
                return new LockedFeatureResult(false, true);

            var dialog = dialogFactory.Create(new LockedFeatureViewModel(featureId), triggeredBy);
            dialog.Owner = owner;
            dialog.ShowDialog();
            return new LockedFeatureResult(true, dialog.DataContext is IContinuable { IsContinued: true });
        }
    }

    public class WpfMobiPdfLockedFeatureDialogFactory : ILockedFeatureDialogFactory
    {
        private readonly IUpgrader upgrader;

        public WpfMobiPdfLockedFeatureDialogFactory(IUpgrader upgrader)
        {
            this.upgrader = upgrader;
        }

        /// <summary>
        /// Upgrade closes the prompt, then opens the upgrader's offer for what the prompt was shown
        /// for.
        /// </summary>
        public TileWindow Create(LockedFeatureViewModel lockedFeature, TriggeredBySource triggeredBy = TriggeredBySource.LockedFeature)
        {
            var window = new TileWindow();
            window.DataContext = new WpfLockedFeaturePrompt(lockedFeature.FeatureId, new DelegateCommand(() =>
            {
                window.Close();
                upgrader.GoPremiumCommand.Execute(triggeredBy);
            }));
            return window;
        }
    }

    /// <summary>
    /// What the installer build's prompt shows: the locked feature and its Upgrade.
    /// </summary>
    public sealed record WpfLockedFeaturePrompt(string FeatureId, ICommand UpgradeCommand);
}
