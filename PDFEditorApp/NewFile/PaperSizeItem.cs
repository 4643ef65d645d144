/*
 * Describes a paper size offered for new documents: its PaperKind, its width and height in points,
 * a visibility flag and a localized display name. GeneratePaperSizeItems builds the fixed list
 * from Letter through Tabloid, and every entry is portrait, with the height larger than the width.
 */
using OfficeSuite.Localization;

using System.Collections.Generic;
using System.Drawing.Printing;

namespace PDFEditorApp.NewFile
{
    public class PaperSizeItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaperSizeItem"/> class.
        /// </summary>
        /// <param name="kind">The paper kind.</param>
        /// <param name="width">The image width, in points.</param>
        /// <param name="height">The image height, in points.</param>
        public PaperSizeItem(PaperKind kind, double width, double height, bool isVisible = true)
        {
            Kind = kind;
            Width = width;
            Height = height;
            IsVisible = isVisible;

            // Custom uses a shared label; every other kind looks up a key built from its enum
            // name, for example PaperKind.A4 becomes PaperSizeName_A4.
            string name = kind == PaperKind.Custom ? LocalizersRegistry.Localize("Label_CustomNumberFormat") : LocalizersRegistry.Localize("PaperSizeName_" + kind);
            // Falls back to the enum name when the lookup returns null, empty or whitespace, so
            // PaperName is never blank.
            PaperName = string.IsNullOrWhiteSpace(name) ? kind.ToString() : name;
        }

        public double Width { get; }

        public double Height { get; }

        public PaperKind Kind { get; }

        public bool IsVisible { get; }

        public string PaperName {  get; }

        /// <summary>
        /// Generates paper size items with dimensions in points (pt).
        /// </summary>
        /// <returns>A list of <see cref="PaperSizeItem"/> representing various paper sizes in points.</returns>
        /// <remarks>
        /// Dimensions are calculated by converting millimeters to points (1 inch equals 25.4 millimeters,
        /// and 1 inch equals 72 points). The conversion formula used is:
        /// 
        /// <code>
        /// 1 mm = (1 inch / 25.4 mm) * 72 pts
        /// </code>
        /// 
        /// This ensures that all sizes are consistently represented in points.
        /// </remarks>
        public static List<PaperSizeItem> GeneratePaperSizeItems()
        {
            // Worked example for A4: 210 mm / 25.4 * 72 = 595.275 pt, and 297 mm gives 841.89 pt;
            // inch-based sizes are exact, since 8.5 in * 72 = 612 pt.
            return new List<PaperSizeItem>
            {
                new PaperSizeItem(PaperKind.Letter, 612, 792), // Letter: 8.5" x 11" (215.9 mm x 279.4 mm)
          
                new PaperSizeItem(PaperKind.A3, 841.89, 1190.55), // A3: 297mm x 420mm
                new PaperSizeItem(PaperKind.A4, 595.275, 841.89), // A4: 210mm x 297mm
                new PaperSizeItem(PaperKind.A5, 419.53, 595.275), // A5: 148mm x 210mm
                new PaperSizeItem(PaperKind.A6, 297.64, 419.53), // A6: 105mm x 148mm

                new PaperSizeItem(PaperKind.B4, 708.66, 1000.63), // B4: 250mm x 353mm
                new PaperSizeItem(PaperKind.B5, 498.9, 708.66), // B5: 176mm x 250mm

                new PaperSizeItem(PaperKind.Legal, 612, 1008), // Legal: 8.5" x 14" (215.9 mm x 355.6 mm)
                new PaperSizeItem(PaperKind.Tabloid, 792, 1224)  // Tabloid: 11" x 17" (279.4 mm x 431.8 mm)

            };
        }
    }  
}
