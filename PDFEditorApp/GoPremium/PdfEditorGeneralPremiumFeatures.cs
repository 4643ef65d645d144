/*
 * Supplies the fixed list of eight feature rows for the premium features comparison. Each row is a
 * PdfExtraFeatureViewModel built from a title key, two flags and the keys of its detail lines. The
 * last row is the exception: it passes three label keys instead. Rows appear in the order listed
 * here.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using PDFEditorApp.Dialogs.MultiplePlans.Features;

namespace PDFEditorApp.GoPremium
{
    /// <summary>
    /// Excluded from code coverage because it only returns constant data.
    /// </summary>
    [ExcludeFromCodeCoverage]
    class PdfEditorGeneralPremiumFeatures : IGeneralPremiumFeatures
    {
        /// <summary>
        /// A new list and new view models are created on every call, so callers never share row
        /// instances between calls. Only the first row has both flags true, the next three have
        /// only the second flag true, and the last four have both false. Two rows pass null for
        /// their detail keys, so they carry no detail lines at all.
        /// </summary>
        public IEnumerable<FeatureViewModel> GetFeatures() =>
            new List<FeatureViewModel>()
            {
                new PdfExtraFeatureViewModel(
                    "ReadAndAnnotateFeature",
                    true,
                    true,
                    new[]
                    {
                        "ReadAndAnnotateFeatureInfo1",
                        "ReadAndAnnotateFeatureInfo2",
                        "ReadAndAnnotateFeatureInfo3",
                        "ReadAndAnnotateFeatureInfo4",
                    }),
                new PdfExtraFeatureViewModel(
                    "EditAndCreateFeature",
                    false,
                    true,
                    new[]
                    {
                        "EditAndCreateFeatureInfo1",
                        "EditAndCreateFeatureInfo2",
                        "EditAndCreateFeatureInfo3",
                        "EditAndCreateFeatureInfo4",
                    }),
                new PdfExtraFeatureViewModel(
                    "CombineAndOrganizeFeature",
                    false,
                    true,
                    new[]
                    {
                        "CombineAndOrganizeFeatureInfo1",
                        "CombineAndOrganizeFeatureInfo2",
                    }),
                new PdfExtraFeatureViewModel(
                    "SignCompressProtectFeature",
                    false,
                    true,
                    new[]
                    {
                        "ConvertCompressProtectFeatureInfo2",
                        "QuickSignFeatureInfo",
                        "ConvertCompressProtectFeatureInfo4",
                        "EncryptAndProtectFeatureInfo",
                    }),
                new PdfExtraFeatureViewModel(
                    "ConvertPdfFeature",
                    false,
                    false,
                    new[]
                    {
                        "ConvertPdfToFormatsFeatureInfo",
                        "ConvertPdfFromOfficeFeatureInfo",
                        "ConvertImagesToPdfFeatureInfo",
                        "RecognizeTextFeatureInfo",
                    }),
                new PdfExtraFeatureViewModel(
                    "CreateAndEditFormsFeature",
                    false,
                    false,
                    null),
                new PdfExtraFeatureViewModel(
                    "MobileAndroidIosVersionFeature",
                    false,
                    false,
                    null),
                new PdfExtraFeatureViewModel(
                    "MobiDriveCloudFeature",
                    false,
                    false,
                    "MobiDriveBackupFeatureFreeLabel",
                    "MobiDriveBackupFeaturePremiumLabel",
                    "MobiDriveBackupFeatureUltimateLabel"),
            };
    }
}
