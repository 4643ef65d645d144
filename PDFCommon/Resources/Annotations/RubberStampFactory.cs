/*
 * Builds the stamp drawings: a constant rubber stamp is its name in capitals inside a rounded
 * frame; the check and cross marks are single stroked paths.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace PDFCommon.Resources.Annotations
{
    public static class RubberStampFactory
    {
        public static Drawing Create(string stampName)
        {
            var brush = new SolidColorBrush(Color.FromRgb(0x1E, 0x4D, 0xB7));
            var text = new FormattedText(stampName.ToUpperInvariant(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface("Arial"), 24, brush, 1.0);
            var frame = new RectangleGeometry(new Rect(0, 0, text.Width + 20, text.Height + 12), 6, 6);

            var stamp = new DrawingGroup();
            stamp.Children.Add(new GeometryDrawing(null, new Pen(brush, 3), frame));
            stamp.Children.Add(new GeometryDrawing(brush, null, text.BuildGeometry(new Point(10, 6))));
            return stamp;
        }

        public static Drawing CreateCheckMark() => CreateMark("M 2,12 L 9,19 L 22,4");

        public static Drawing CreateXMark() => CreateMark("M 4,4 L 20,20 M 20,4 L 4,20");

        private static Drawing CreateMark(string path) => new GeometryDrawing(null, new Pen(Brushes.Black, 3), Geometry.Parse(path));
    }
}
