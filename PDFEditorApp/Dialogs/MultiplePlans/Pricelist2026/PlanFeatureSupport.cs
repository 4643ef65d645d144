/*
 * Supplies the feature rows for the lifetime, Pro and business plan cards as lists of
 * PdfExtraFeatureViewModel built from localization resource names. Every property is
 * expression-bodied, so each read builds a new array of new view model instances, and rows are not
 * the same objects across reads. Features shared by several plans come from the private helpers,
 * so each plan uses the same resource key for them.
 */
using System.Collections.Generic;
using Pdf.Localization.Resources;
using PDFEditorApp.Dialogs.MultiplePlans.Features;

namespace PDFEditorApp.Dialogs.MultiplePlans.Pricelist2026;

internal class PlanFeatureSupport
{
    public IEnumerable<PdfExtraFeatureViewModel> LifetimeIncludedFeatures => new[]
    {
        new PdfExtraFeatureViewModel(nameof(PdfStrings.LockedToOneDesktopFeature)),
        GetEditTextAndImagesFeature(),
        GetProtectAndSignDigitallyFeature(),
        GetCreateFillSignShareFormsFeature(),
        GetTurnScannedFilesIntoTextFeature(),
        new PdfExtraFeatureViewModel(nameof(PdfStrings.ConvertWordExcelFeature))
    };

    /// <summary>
    /// Exactly the two Pro features that the lifetime list lacks, the PDF translation and mobile
    /// scanner entries, so they can be shown as not included.
    /// </summary>
    public IEnumerable<PdfExtraFeatureViewModel> LifetimeExcludedFeatures => new[]
    {
        GetTranslatePDFsFeature2(),
        GetMobileScannerAndEditorFeature(),
    };

    /// <summary>
    /// Eight rows: the lifetime set without its single-desktop and Word/Excel rows, plus
    /// multi-device use, the 30-format conversion and the two features the lifetime plan excludes.
    /// </summary>
    public IEnumerable<PdfExtraFeatureViewModel> ProIncludedFeatures => new []
    {
        new PdfExtraFeatureViewModel(nameof(PdfStrings.UseOnPCsPhonesTabletsFeature)),
        GetEditTextAndImagesFeature(),
        GetProtectAndSignDigitallyFeature(),
        GetCreateFillSignShareFormsFeature(),
        GetTurnScannedFilesIntoTextFeature(),
        GetConvertPdfs30FormatsFeature(),
        GetTranslatePDFsFeature2(),
        GetMobileScannerAndEditorFeature(),
    };

    /// <summary>
    /// Uses its own EditTextAndImagesInPdfFeature key rather than the helper's
    /// EditTextAndImagesFeature, and this class gives it no excluded list.
    /// </summary>
    public IEnumerable<PdfExtraFeatureViewModel> BusinessFeatures => new[]
    {
        new PdfExtraFeatureViewModel(nameof(PdfStrings.CreateCombineRotateReorderFeature)),
        new PdfExtraFeatureViewModel(nameof(PdfStrings.EditTextAndImagesInPdfFeature)),
        GetProtectAndSignDigitallyFeature(),
        GetCreateFillSignShareFormsFeature(),
        GetConvertPdfs30FormatsFeature(),
        new PdfExtraFeatureViewModel(nameof(PdfStrings.ScanEditMobileCloudFeature)),
        new PdfExtraFeatureViewModel(nameof(PdfStrings.ManageUsersAdminConsoleFeature)),
        new PdfExtraFeatureViewModel(nameof(PdfStrings.AccessPrioritySupportFeature))
    };

    #region Helpers

    private PdfExtraFeatureViewModel GetEditTextAndImagesFeature()
        => new(resource: nameof(PdfStrings.EditTextAndImagesFeature));

    private PdfExtraFeatureViewModel GetProtectAndSignDigitallyFeature()
        => new(resource: nameof(PdfStrings.ProtectAndSignDigitallyFeature));

    private PdfExtraFeatureViewModel GetCreateFillSignShareFormsFeature()
        => new(resource: nameof(PdfStrings.CreateFillSignShareFormsFeature));

    private PdfExtraFeatureViewModel GetTurnScannedFilesIntoTextFeature()
        => new(resource: nameof(PdfStrings.TurnScannedFilesIntoTextFeature));

    private PdfExtraFeatureViewModel GetTranslatePDFsFeature2()
        => new(resource: nameof(PdfStrings.TranslatePDFsFeature2));

    private PdfExtraFeatureViewModel GetMobileScannerAndEditorFeature()
        => new(resource: nameof(PdfStrings.MobileScannerAndEditorFeature));

    private PdfExtraFeatureViewModel GetConvertPdfs30FormatsFeature()
        => new(resource: nameof(PdfStrings.ConvertPdfs30FormatsFeature));

    #endregion
}
