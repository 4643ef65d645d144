/*
 * A feature line of the plans and go-premium dialogs, named by its string resource, with the plans
 * that include it, its detail lines or its per-plan labels; and the feature lists of each plan
 * of the paywall dialogs.
 */
using MSAppNS.Controls.Dialogs.GoPremium.Features;
using Pdf.Localization.Resources;

namespace PDFEditorApp.Dialogs.MultiplePlans.Features
{
    /// <summary>
    /// Carries one feature line for the plans and go-premium dialogs. Each text it exposes is
    /// looked up in PdfStrings by resource name, and every constructor chains down to the
    /// single-argument one.
    /// </summary>
    public class PdfExtraFeatureViewModel : FeatureViewModel
    {
        /// <summary>
        /// Infos starts out as an empty array so that views binding to it never see null, even when
        /// only the resource name is given.
        /// </summary>
        public PdfExtraFeatureViewModel(string resource) : base(resource)
        {
            Resource = resource;
            Infos = Array.Empty<string>();
        }

        /// <summary>
        /// A null infos array becomes an empty list. Each entry is localized once, here, so Infos
        /// holds display text rather than resource names.
        /// </summary>
        public PdfExtraFeatureViewModel(string resource, bool isFree, bool isPremium, string[] infos) : this(resource)
        {
            IsFree = isFree;
            IsPremium = isPremium;
            Infos = (infos ?? Array.Empty<string>()).Select(Localize).ToList();
        }

        /// <summary>
        /// Passing null infos leaves Infos empty. A null label stays null after Localize, so a plan
        /// can be left without a label.
        /// </summary>
        public PdfExtraFeatureViewModel(string resource, bool isFree, bool isPremium, string freeLabel, string premiumLabel, string ultimateLabel)
            : this(resource, isFree, isPremium, null)
        {
            FreeLabel = Localize(freeLabel);
            PremiumLabel = Localize(premiumLabel);
            UltimateLabel = Localize(ultimateLabel);
        }

        public string Resource { get; }

        /// <summary>
        /// Title is looked up again on every read and is not cached.
        /// </summary>
        public string Title => Localize(Resource);

        public bool IsFree { get; }

        public bool IsPremium { get; }

        public IReadOnlyList<string> Infos { get; }

        public string FreeLabel { get; }

        public string PremiumLabel { get; }

        public string UltimateLabel { get; }

        /// <summary>
        /// Null stays null. A name with no string in PdfStrings falls back to the name itself, so
        /// an untranslated feature shows its raw resource key instead of a blank.
        /// </summary>
        private static string Localize(string resource) =>
            resource == null ? null : PdfStrings.ResourceManager.GetString(resource) ?? resource;
    }

    public class PaywallPlanFeatures
    {
        /// <summary>
        /// Every read of these properties builds new view models. Features made this way have
        /// IsFree and IsPremium false and an empty Infos list.
        /// </summary>
        public IEnumerable<PdfExtraFeatureViewModel> FreeFeatures => Create("ReadAndAnnotateFeature", "CombineAndOrganizeFeature");

        public IEnumerable<PdfExtraFeatureViewModel> PremiumFeatures => Create("EditTextAndImagesFeature", "ProtectAndSignDigitallyFeature",
            "CreateFillSignShareFormsFeature", "ConvertWordExcelFeature");

        /// <summary>
        /// The same resource names appear in several plan lists. Each list gets its own
        /// PdfExtraFeatureViewModel instances, none shared.
        /// </summary>
        public IEnumerable<PdfExtraFeatureViewModel> UltimateFeatures => Create("UseOnPCsPhonesTabletsFeature", "EditTextAndImagesFeature",
            "ProtectAndSignDigitallyFeature", "CreateFillSignShareFormsFeature", "TurnScannedFilesIntoTextFeature",
            "ConvertPdfs30FormatsFeature", "TranslatePDFsFeature2", "MobileScannerAndEditorFeature");

        public IEnumerable<PdfExtraFeatureViewModel> LifetimeFeatures => Create("LockedToOneDesktopFeature", "EditTextAndImagesFeature",
            "ProtectAndSignDigitallyFeature", "CreateFillSignShareFormsFeature", "TurnScannedFilesIntoTextFeature", "ConvertWordExcelFeature");

        /// <summary>
        /// ToList builds the view models once per property read, so enumerating the result again
        /// does not create them anew.
        /// </summary>
        private static IEnumerable<PdfExtraFeatureViewModel> Create(params string[] resources) =>
            resources.Select(resource => new PdfExtraFeatureViewModel(resource)).ToList();
    }
}
