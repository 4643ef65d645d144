/*
 * Stand-in for the maker's PDF string resources (Pdf.Localization.Resources.PdfStrings) and the
 * resource-manager base the apps register for localization: strings read from the embedded
 * PdfStrings.resx in the culture set on the class.
 */
using System.Globalization;
using System.Resources;

namespace Pdf.Localization.Resources
{
    /// <summary>
    /// Each string property looks itself up by its own member name through Get, so a property's
    /// name must match a resource name; ResourceManagerBase does the same lookup for subclasses,
    /// taking the culture from their CultureInfo property.
    /// </summary>
    public static class PdfStrings
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Pdf.Localization.Resources.PdfStrings", typeof(PdfStrings).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string LongTermFreeUsersPromoTitle1 => Get();
        public static string LongTermFreeUsersPromoTitle1Dialog => Get();
        public static string LongTermFreeUsersPromoSubTitle1 => Get();
        public static string LongTermFreeUsersPromoSubTitle1Dialog => Get();
        public static string LongTermFreeUsersPromoTitle2 => Get();
        public static string LongTermFreeUsersPromoTitle2Dialog => Get();
        public static string LongTermFreeUsersPromoSubTitle2 => Get();
        public static string LongTermFreeUsersPromoSubTitle2Dialog => Get();
        public static string LongTermFreeUsersPromoTitle3 => Get();
        public static string LongTermFreeUsersPromoTitle3Dialog => Get();
        public static string LongTermFreeUsersPromoSubTitle3 => Get();
        public static string LongTermFreeUsersPromoSubTitle3Dialog => Get();
        public static string SelectAreaForRedactionTooltip => Get();
        public static string CreatePdfSupportedExtensions => Get();

        public static string AccessPrioritySupportFeature => Get();
        public static string AllGalleTraUltimateFeatures => Get();
        public static string ConvertPdfs30FormatsFeature => Get();
        public static string ConvertWordExcelFeature => Get();
        public static string CreateAndEditFormsFeature => Get();
        public static string CreateCombineRotateReorderFeature => Get();
        public static string CreateFillSignShareFormsFeature => Get();
        public static string EditTextAndImagesFeature => Get();
        public static string EditTextAndImagesInPdfFeature => Get();
        public static string FileAlredyOpenedSelectAnother => Get();
        public static string LockedToOneDesktopFeature => Get();
        public static string ManageUsersAdminConsoleFeature => Get();
        public static string MobileScannerAndEditorFeature => Get();
        public static string MultiplatformLicense => Get();
        public static string NoUpdateMessage => Get();
        public static string NoUpdateMessageDays => Get();
        public static string NoUpdateMessageHours => Get();
        public static string NoUpdateMessageMinutes => Get();
        public static string OneOffDialogMessage => Get();
        public static string PaywallSavePercentageBadge => Get();
        public static string Pricelist2026MostPopularBadge => Get();
        public static string ProtectAndSignDigitallyFeature => Get();
        public static string QuickInvoiceDescription => Get();
        public static string ScanEditMobileCloudFeature => Get();
        public static string Start7DaysTrialFormalForm => Get();
        public static string TranslatePDFsFeature2 => Get();
        public static string TurnScannedFilesIntoTextFeature => Get();
        public static string UpgradeToUltimateFeatureConvert => Get();
        public static string UpgradeToUltimateFeatureCreate => Get();
        public static string UpgradeToUltimateFeatureRecognize => Get();
        public static string UpgradeToUltimateFeatureMobidrive => Get();
        public static string UpgradeToUltimateFeatureMobileVersions => Get();
        public static string UseOnPCsPhonesTabletsFeature => Get();

        /// <summary>
        /// With Culture left null, ResourceManager uses the current UI culture, and a name missing
        /// from the resources gives null.
        /// </summary>
        private static string Get([System.Runtime.CompilerServices.CallerMemberName] string name = null) => ResourceManager.GetString(name, Culture);
    }
}

namespace QuareFen.Core
{
    public interface IResourceManager
    {
        string GetString(string name);
    }

    /// <summary>
    /// Looks strings up in the subclass's resources, in the culture the subclass reports.
    /// </summary>
    public abstract class ResourceManagerBase : IResourceManager
    {
        public abstract CultureInfo CultureInfo { get; set; }

        protected abstract ResourceManager ResourceManager { get; }

        public string GetString(string name) => ResourceManager.GetString(name, CultureInfo);
    }
}
