/*
 * The tools that search-for-tools finds: every button of the main window's ribbon, named by its
 * caption and placed by the tab and group that hold it.
 */
using System.Windows;
using System.Windows.Input;
using PDFEditorApp.Controls;

namespace PDFEditorApp.Utils
{
    /// <summary>
    /// One searchable tool: its caption, its location as "Tab &gt; Group" text, and the command run
    /// when it is picked.
    /// </summary>
    public class Feature
    {
        public Feature(string name, string path, ICommand command)
        {
            Name = name;
            Path = path;
            Command = command;
        }

        public string Name { get; }

        public string Path { get; }

        public ICommand Command { get; }
    }

    public interface IFeatureScanner
    {
        event EventHandler FeaturesChanged;

        IReadOnlyList<Feature> Features { get; }

        Task CollectFeaturesAsync();
    }

    public class FeatureScanner : IFeatureScanner
    {
        /// <summary>
        /// The list is replaced whole on each scan rather than edited, so a reader keeps the list
        /// it got until the next scan swaps in a new one.
        /// </summary>
        private List<Feature> features = new();

        public event EventHandler FeaturesChanged;

        public IReadOnlyList<Feature> Features => features;

        /// <summary>
        /// Runs synchronously and returns an already completed task. With no main window, or no
        /// ribbon in it, the old list stays and `FeaturesChanged` does not fire.
        /// </summary>
        public Task CollectFeaturesAsync()
        {
            var ribbon = Application.Current?.MainWindow is { } window ? FindRibbon(window) : null;
            if (ribbon == null)
                return Task.CompletedTask;

            var found = new List<Feature>();
            // Lazy tabs are initialized before their groups are read, so their groups are built
            // before being scanned.
            foreach (var tab in ribbon.Items.OfType<PDFExtraFluentRibbonTabItem>())
            {
                (tab as LazyPDFExtraFluentRibbonTabItem)?.EnsureInitialized();
                foreach (var group in tab.Groups)
                    Collect(group, tab.Header + " > " + group.Header, found);
            }

            features = found;
            FeaturesChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        private static PDFExtraFluentRibbon FindRibbon(DependencyObject root)
        {
            // Searches depth-first through the logical tree. The lazy `Select` stops at the first
            // ribbon found, so any later ribbon is ignored.
            return root as PDFExtraFluentRibbon
                ?? LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>().Select(FindRibbon).FirstOrDefault(r => r != null);
        }

        private static void Collect(DependencyObject element, string path, List<Feature> found)
        {
            // Each button or toggle button with a non-null header is recorded, with the header's
            // `ToString` text as its name. The walk still descends into it, so nested buttons are
            // recorded as well, all under the same group path.
            if (element is Fluent.Button { Header: { } header } button)
                found.Add(new Feature(header.ToString(), path, button.Command));
            else if (element is Fluent.ToggleButton { Header: { } toggleHeader } toggle)
                found.Add(new Feature(toggleHeader.ToString(), path, toggle.Command));

            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
                Collect(child, path, found);
        }
    }
}
