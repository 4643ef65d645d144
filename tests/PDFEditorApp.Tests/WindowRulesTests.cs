/*
 * Tests of what the compiler does not check in the editor window's views: the ribbon's tab ids
 * against the tabs the window model selects, and the binding paths of the file menu, the tools
 * list, the window, the ribbon's compress buttons, the offer dialogs and the Store's locked prompt
 * and tip against the data they are shown with.
 */
using System.IO;
using System.Text.RegularExpressions;
using MSAppNS;
using MSAppNS.Controls.FileMenuWindow.About;
using MSAppNS.Controls.FileMenuWindow.Account.ViewModels;
using MSAppNS.Controls.FileMenuWindow.Settings.ViewModels;
using PDF.Controls;
using PDFEditorApp.Dialogs.MultiplePlans.FaceliftedPlans;
using PDFEditorApp.Dialogs.MultiplePlans.Pricelist2026;
using PDFEditorApp.Dialogs.MultiplePlans.UpgradePlan;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.FileMenu;
using PDFEditorApp.ViewModels;
using PDFEditorApp.Views.Ribbon.Tabs;
using PDFEditorApp.WindowsStore.LockedFeatures;
using PDFEditorApp.WindowsStore.TipOfTheDay;
using Xunit;
using Pages = MSAppNS.Controls.FileMenuWindow.ViewModels;

namespace PDFEditorApp.Tests
{
    public class WindowRulesTests
    {
        /// <summary>
        /// Resolves the app project folder once for the class by walking up from the test output
        /// directory to the folder that holds the solution file.
        /// </summary>
        private static readonly string Views = Path.Combine(FindRoot(AppContext.BaseDirectory), "PDFEditorApp");

        [Fact]
        public void Ribbon_EachTabIdNamesOneTabTheWindowModelSelects()
        {
            // Captures each TabId value made only of word characters; ids written with other
            // characters are not captured and so go unchecked.
            var tabIds = Regex.Matches(Read("Views/NewRibbon/PDFExtraFluentRibbonView.xaml"), "TabId=\"(\\w+)\"").Select(m => m.Groups[1].Value).ToList();

            // The id itself is the failure message; Enum.TryParse also accepts a numeric string,
            // so an id such as 2 passes this step.
            Assert.All(tabIds, id => Assert.True(Enum.TryParse<PdfExtraTab>(id, out _), id));
            // Sorting both sides ignores order but keeps counts, so a missing tab or an id used
            // twice fails; tab names A,B against ids A,B,B differ in length.
            Assert.Equal(Enum.GetNames<PdfExtraTab>().Order(), tabIds.Order());
        }

        [Fact]
        public void Views_BindOnlyToMembersOfTheirData()
        {
            // Each view is paired with every type its bindings may resolve against; a path passes
            // if any one of those types has a property of that name.
            var views = new (string View, Type[] Data)[]
            {
                ("Views/FileMenu/FileMenuView.xaml", [typeof(FileMenuWindowViewModel), typeof(Pages.OpenFileMenuItem), typeof(Pages.RecentFilesViewModel),
                    typeof(AccountFileMenuItem), typeof(FileMenuSettingsViewModel), typeof(Pages.FileMenuAboutViewModel), typeof(LibsUsed)]),
                ("Views/FileMenu/Create/FileMenuCreate.xaml", [typeof(PdfExtraWindowViewModel)]),
                ("Views/FileMenu/Home/FileMenuHome.xaml", [typeof(HomeFileMenuItem)]),
                ("Views/FileMenu/Home/FeaturesViewHome.xaml", [typeof(FeaturesListViewModel), typeof(FeatureItem), typeof(WebCartViewModel)]),
                ("Views/FileMenu/Home/ToolsDialog.xaml", [typeof(ToolsDialogParameters), typeof(FeatureItem)]),
                ("PDFEditorWindow.xaml", [typeof(PdfExtraWindowViewModel), typeof(WebCartViewModel), typeof(CommentsView)]),
                ("Views/Ribbon/CreateGroup.xaml", [typeof(PdfExtraWindowViewModel)]),
                ("Views/Ribbon/ShareGroup.xaml", [typeof(PdfExtraWindowViewModel)]),
                ("Views/NewRibbon/Tabs/ConvertTab.xaml", [typeof(PdfExtraWindowViewModel)]),
                ("WindowsStore/LockedFeatures/UwpLockedFeatureDialog.xaml", [typeof(LockedFeaturePromptViewModel)]),
                ("Dialogs/MultiplePlans/Pricelist2026Dialog.xaml", [typeof(Pricelist2026DialogViewModel)]),
                ("Dialogs/MultiplePlans/FaceliftedPlans/FaceliftedPlansDialog.xaml", [typeof(FaceliftedPlansDialogViewModel)]),
                ("Dialogs/MultiplePlans/UpgradePlan/UpgradeToUltimateDialog.xaml", [typeof(UpgradeToUltimateDialogViewModel)]),
                ("WindowsStore/TipOfTheDay/UwpPdfExtraTipOfTheDayDialog.xaml", [typeof(UwpTipOfTheDayViewModel)]),
            };

            foreach (var (view, data) in views)
            {
                // Takes the first word after {Binding, with or without Path=, so {Binding Foo.Bar}
                // checks only Foo, and a bare {Binding} is not matched because a space and a word
                // must follow.
                var paths = Regex.Matches(Read(view), "\\{Binding\\s+(?:Path=)?(\\w+)").Select(m => m.Groups[1].Value).ToList();

                // A view with no captured binding fails, so a view whose bindings stop matching
                // the pattern cannot pass with nothing checked.
                Assert.NotEmpty(paths);
                // GetProperties returns public properties, inherited ones included, so a field or
                // method of that name does not count; the message names both the view and the
                // path.
                Assert.All(paths, path => Assert.True(data.Any(type => type.GetProperties().Any(p => p.Name == path)), view + ": " + path));
            }
        }

        /// <summary>
        /// View paths are relative to the app project folder.
        /// </summary>
        private static string Read(string view) => File.ReadAllText(Path.Combine(Views, view));

        /// <summary>
        /// TrimEnd drops a trailing separator so that GetDirectoryName yields the parent rather
        /// than the same folder: "/a/b/" becomes "/a/b", whose parent is "/a".
        /// </summary>
        private static string FindRoot(string directory) =>
            File.Exists(Path.Combine(directory, "QuareFen.slnx")) ? directory : FindRoot(Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar)));
    }
}
