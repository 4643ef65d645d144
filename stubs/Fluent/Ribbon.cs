/*
 * Stand-in for the Fluent ribbon controls the editor's XAML and code use: a ribbon whose tabs hold
 * group boxes of buttons, built on the WPF tab, header and button controls. It draws the plain WPF
 * look; selection, minimizing and group states work as the callers read them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]

namespace Fluent
{
    /// <summary>
    /// The ribbon: its tabs are its items; SelectedTabChanged follows the tab selection.
    /// </summary>
    public class Ribbon : TabControl
    {
        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.Register(nameof(IsMinimized), typeof(bool), typeof(Ribbon),
                new PropertyMetadata(false, (d, e) => ((Ribbon)d).IsMinimizedChanged?.Invoke(d, e)));

        public event SelectionChangedEventHandler SelectedTabChanged;

        public event DependencyPropertyChangedEventHandler IsMinimizedChanged;

        public bool IsMinimized
        {
            get => (bool)GetValue(IsMinimizedProperty);
            set => SetValue(IsMinimizedProperty, value);
        }

        public RibbonTabItem SelectedTabItem => SelectedItem as RibbonTabItem;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (ReferenceEquals(e.OriginalSource, this))
                SelectedTabChanged?.Invoke(this, e);
        }
    }

    /// <summary>
    /// A ribbon tab: its group boxes are its XAML content and show side by side when it is selected.
    /// </summary>
    [ContentProperty(nameof(Groups))]
    public class RibbonTabItem : TabItem
    {
        public RibbonTabItem()
        {
            Content = new ItemsControl { ItemsSource = Groups, ItemsPanel = RibbonGroupBox.HorizontalPanel() };
        }

        public ObservableCollection<RibbonGroupBox> Groups { get; } = new();
    }

    public class RibbonWindow : Window
    {
    }

    public enum RibbonGroupBoxState
    {
        Large,
        Collapsed,
    }

    /// <summary>
    /// A titled group of ribbon controls laid out in a row.
    /// </summary>
    public class RibbonGroupBox : HeaderedItemsControl
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(nameof(State), typeof(RibbonGroupBoxState), typeof(RibbonGroupBox),
                new PropertyMetadata(RibbonGroupBoxState.Large));

        public RibbonGroupBox()
        {
            ItemsPanel = HorizontalPanel();
        }

        internal static ItemsPanelTemplate HorizontalPanel()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            return new ItemsPanelTemplate(panel);
        }

        public RibbonGroupBoxState State
        {
            get => (RibbonGroupBoxState)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }
    }

    /// <summary>
    /// A ribbon button shows its Header as its content.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(Button),
                new PropertyMetadata(null, (d, e) => ((ContentControl)d).Content = e.NewValue));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }

    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(ToggleButton),
                new PropertyMetadata(null, (d, e) => ((ContentControl)d).Content = e.NewValue));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }

    /// <summary>
    /// A button whose items drop down as a menu under its header.
    /// </summary>
    public class DropDownButton : MenuItem
    {
    }
}
