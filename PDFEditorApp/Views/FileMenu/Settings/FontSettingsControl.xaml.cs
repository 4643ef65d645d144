/*
 * Declares two width dependency properties, one for a font family combo box and one for a font
 * size combo box, so hosts can resize them from XAML; the constructor only loads the markup.
 */
using System.Windows;

namespace PDFEditorApp.Views.FileMenu.Settings
{
    /// <summary>
    /// Interaction logic for FontSettingsControl.xaml
    /// </summary>
    public partial class FontSettingsControl
    {
        /// <summary>
        /// Defaults to 200 device-independent units whenever a host leaves the width unset.
        /// </summary>
        public static readonly DependencyProperty FontFamilyComboBoxWidthProperty =
            DependencyProperty.Register(
                nameof(FontFamilyComboBoxWidth),
                typeof(double),
                typeof(FontSettingsControl),
                new PropertyMetadata(200.0));

        public double FontFamilyComboBoxWidth
        {
            get => (double)GetValue(FontFamilyComboBoxWidthProperty);
            set => SetValue(FontFamilyComboBoxWidthProperty, value);
        }

        /// <summary>
        /// Defaults to 60, under a third of the family box's default of 200.
        /// </summary>
        public static readonly DependencyProperty FontSizeComboBoxWidthProperty =
            DependencyProperty.Register(
                nameof(FontSizeComboBoxWidth),
                typeof(double),
                typeof(FontSettingsControl),
                new PropertyMetadata(60.0));

        public double FontSizeComboBoxWidth
        {
            get => (double)GetValue(FontSizeComboBoxWidthProperty);
            set => SetValue(FontSizeComboBoxWidthProperty, value);
        }

        public FontSettingsControl()
        {
            InitializeComponent();
        }
    }
}
