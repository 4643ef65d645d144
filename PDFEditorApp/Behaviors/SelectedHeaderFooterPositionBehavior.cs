/*
 * Attaches to a TextBox so that each time the box gains focus, its fixed Position value is written
 * into the bindable Focused property. A view model bound to Focused can then tell which header or
 * footer position box was focused last.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using PDFEditorApp.ViewModels;

namespace PDFEditorApp.Behaviors
{
    public class SelectedHeaderFooterPositionBehavior : Behavior<TextBox>
    {
        public SelectedPosition Focused
        {
            get => (SelectedPosition) GetValue(FocusedProperty);
            set => SetValue(FocusedProperty, value);
        }

        /// <summary>
        /// The property is registered without metadata, so a binding on Focused is one-way by
        /// default and must be declared TwoWay to reach the source.
        /// </summary>
        public static readonly DependencyProperty FocusedProperty =
            DependencyProperty.Register("Focused", typeof(SelectedPosition), typeof(SelectedHeaderFooterPositionBehavior));

        /// <summary>
        /// Position is a plain CLR property, not a dependency property, so it is set once
        /// (typically in XAML) and cannot be bound.
        /// </summary>
        public SelectedPosition Position { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.GotFocus += AssociatedObject_GotFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Removing the handler keeps the box from writing into Focused after the behavior has
            // been detached.
            AssociatedObject.GotFocus -= AssociatedObject_GotFocus;
        }

        private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
        {
            Focused = Position;
        }
    }
}
