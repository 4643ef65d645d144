/*
 * The locked-feature prompt: a feature the user's mode does not unlock shows the prompt of the
 * build's dialog factory over the owner; the caller goes on only when the user chose to continue
 * from it. The installer build's prompt offers no continue, so the feature stays locked.
 */
using System.Windows;
using MSAppNS;
using MSAppNS.AppLocking.Interfaces;
using MSAppNS.LockedFeatures;
using MSAppNS.Utils.Analytics;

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
        public TileWindow Create(LockedFeatureViewModel lockedFeature, TriggeredBySource triggeredBy = TriggeredBySource.LockedFeature) =>
            new TileWindow { DataContext = lockedFeature, Content = lockedFeature };
    }
}
