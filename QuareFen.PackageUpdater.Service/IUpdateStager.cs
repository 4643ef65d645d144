/*
 * UpdateStager implements this and returns true only when staging ends without an extended error.
 */
namespace QuareFen.PackageUpdater.Service;

internal interface IUpdateStager
{
    bool TryStagePackageUpdate(Uri packageUri, IEnumerable<Uri> dependencyPackageUris, IEnumerable<Uri> packageUrisToInstall, CancellationToken cancellationToken);
}
