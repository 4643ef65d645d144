/*
 * Declares two dependency properties, a header text and a brush, that the control's XAML and its
 * hosts can set or bind; the constructor only loads that markup.
 */
using System.Windows;

namespace PDFEditorApp.Views.AnnotationPropertiesViews
{
    /// <summary>
    /// Interaction logic for SectionControl.xaml
    /// </summary>
    public partial class SectionControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                nameof(Header),
                typeof(string), typeof(SectionControl),
                new PropertyMetadata(string.Empty));

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Registered without metadata, so Brush is null until a caller sets it, while Header
        /// starts as an empty string.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register(
                nameof(Brush),
                typeof(System.Windows.Media.Brush), typeof(SectionControl));

        public System.Windows.Media.Brush Brush
        {
            get => (System.Windows.Media.Brush)GetValue(BrushProperty);
            set => SetValue(BrushProperty, value);
        }

        public SectionControl()
        {
            InitializeComponent();
        }
    }
}
