/*
 * Provides attached properties that rebuild a TextBlock's inlines so that every case-insensitive
 * occurrence of a search string is drawn in a chosen brush, red by default. The rebuild runs only
 * when HighlightText changes and reads the TextBlock's Text at that moment. A later change to the
 * text or to the brush takes effect only when the highlight text changes again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System;
using System.Windows.Media;

namespace PDFEditorApp.Behaviors
{
    public static class TextHighlightBehavior
    {
        public static readonly DependencyProperty HighlightTextProperty =
            DependencyProperty.RegisterAttached(
                "HighlightText",
                typeof(string),
                typeof(TextHighlightBehavior),
                new PropertyMetadata(null, OnHighlightTextChanged));

        public static string GetHighlightText(DependencyObject obj) => (string)obj.GetValue(HighlightTextProperty);
        public static void SetHighlightText(DependencyObject obj, string value) => obj.SetValue(HighlightTextProperty, value);

        public static readonly DependencyProperty HighlightBrushProperty =
            DependencyProperty.RegisterAttached(
                "HighlightBrush",
                typeof(Brush),
                typeof(TextHighlightBehavior),
                new PropertyMetadata(Brushes.Red));

        public static Brush GetHighlightBrush(DependencyObject obj) => (Brush)obj.GetValue(HighlightBrushProperty);
        public static void SetHighlightBrush(DependencyObject obj, Brush value) => obj.SetValue(HighlightBrushProperty, value);

        private static void OnHighlightTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Trimming means that surrounding spaces in the search string never take part in
            // matching.
            string highlight = (e.NewValue as string)?.Trim();

            // A null or whitespace-only highlight, or a target that is not a TextBlock, leaves the
            // inlines as they are, so earlier highlighting stays.
            if (d is TextBlock textBlock && !string.IsNullOrWhiteSpace(highlight))
            {
                string fullText = textBlock.Text;
                Brush highlightBrush = GetHighlightBrush(textBlock) ?? Brushes.Red;

                // The inlines are cleared before the rebuild so that the original text is not
                // shown twice alongside the new runs.
                textBlock.Inlines.Clear();

                int index = 0;
                int matchIndex;
                // Scans left to right for non-overlapping matches. Example: for text "Banana" and
                // highlight "an", matches at 1 and 3 yield the runs "B", "an", "an", "a".
                while (!string.IsNullOrEmpty(fullText) &&
                       (matchIndex = fullText.IndexOf(highlight, index, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    if (matchIndex > index)
                    {
                        textBlock.Inlines.Add(new Run(fullText.Substring(index, matchIndex - index)));
                    }

                    // The highlighted run takes its casing from the text itself, not from the
                    // search string.
                    textBlock.Inlines.Add(new Run(fullText.Substring(matchIndex, highlight.Length))
                    {
                        Foreground = highlightBrush
                    });

                    // Resuming after the match prevents overlapping matches; "aa" in "aaa" is
                    // found once, at index 0.
                    index = matchIndex + highlight.Length;
                }

                // Adds whatever follows the last match, or the whole text when nothing matched.
                if (index < fullText.Length)
                {
                    textBlock.Inlines.Add(new Run(fullText.Substring(index)));
                }
            }
        }
    }
}
