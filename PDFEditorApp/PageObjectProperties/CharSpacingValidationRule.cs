/*
 * Validates character-spacing input in WPF bindings: text that parses as a double from -10 to 10
 * is valid, and anything else gets a localized out-of-range message naming both bounds.
 */
using QuareFen.Localization.Resources;

namespace PDFEditorApp.PageObjectProperties
{
    public class CharSpacingValidationRule : System.Windows.Controls.ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            double min = -10;
            double max = 10;

            // Both bounds are inclusive, so "-10" and "10" pass, while "10.5" or text such as
            // "abc" falls through to the error result.
            if (double.TryParse(value.ToString(), out double parsedValue) &&
                parsedValue >= min &&
                parsedValue <= max)
            {
                return System.Windows.Controls.ValidationResult.ValidResult;
            }

            return new System.Windows.Controls.ValidationResult(false,
                string.Format(SharedStrings.Validation_ValidatedNumericEntryNotInRange, min, max));
        }
    }
}
