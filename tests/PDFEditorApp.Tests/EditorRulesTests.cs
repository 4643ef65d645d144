/*
 * The plain rules of the editor's view models: select form fields, the what's new address, rate us,
 * and the paper sizes offered for new files.
 */
using System.IO;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.DialogServices;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using PDFCommon.PDFExtraApps;
using PDFCommon.Settings;
using PDFEditorApp.TagManager.Configurations;
using QuareFen.Logging;
using QuareFen.MSConnect;
using QuareFen.Windows;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.Dialogs.Results;
using PDFEditorApp.NewFile;
using PDFEditorApp.Settings;
using PDFEditorApp.ViewModels;
using Xunit;

namespace PDFEditorApp.Tests
{
    /// <summary>
    /// Each test drives one view model through its public commands and checks what it produces.
    /// </summary>
    public class EditorRulesTests
    {
        [Fact]
        public void SelectFormFields_StartsWithTheSelectedFieldsChecked_AndAppliesTheCheckedOnes()
        {
            var viewModel = new SelectFormFieldsViewModel();
            SelectFormFieldsResult result = null;
            // RequestClose hands back the result as an object, so it is cast to read the selected
            // fields.
            viewModel.RequestClose += r => result = (SelectFormFieldsResult)r;

            // Three fields are offered and only Date starts selected.
            viewModel.OnDialogOpened(new SelectFormFieldsDialogParameters(new[] { "Name", "Date", "Sign" }, new[] { "Date" }));
            // Check states follow the order of the offered fields, not the order of the selected
            // list.
            Assert.Equal(new[] { false, true, false }, viewModel.AvailableFormFields.Select(f => f.IsChecked));

            viewModel.SelectAllCommand.Execute(null);
            // Select all checks all three, and unchecking the first leaves Date and Sign.
            viewModel.AvailableFormFields[0].IsChecked = false;
            viewModel.ApplyCommand.Execute(null);

            Assert.False(result.IsCancelled);
            // The applied fields keep the order in which they were offered.
            Assert.Equal(new[] { "Date", "Sign" }, result.SelectedFields);
        }

        [Fact]
        public void WhatIsNew_AddressNamesTheEditorVersionAndLanguage()
        {
            // The links provider returns a base address; the other two dependencies are null
            // because building the address does not use them.
            var whatIsNew = new PdfEditorWhatIsNew(null, null, new AppLinks());

            Assert.Equal("https://links.test/windows/pdf-extra/whatsnew/?version=1.2&lang=enUS", whatIsNew.GetUrl("1.2", "enUS"));
            // The haveNewVersion=1 query part is appended only when the flag is true; version and
            // language keep the same order in both addresses.
            Assert.Equal("https://links.test/windows/pdf-extra/whatsnew/?version=1.2&lang=enUS&haveNewVersion=1", whatIsNew.GetUrl("1.2", "enUS", haveNewVersion: true));
        }

        [Fact]
        public void RateUs_ClosedWithDoNotShowAgain_IsPutOffForThisVersionAndItsCountsRestart()
        {
            // A file name unique to this run, under the system temp folder.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            var settings = new ApplicationSettingsRepository(file);
            // Two documents are counted before the dialog opens, so the reset to zero below can be
            // seen.
            settings.ReadWriteAtomic((IPdfExtraRateUsSettings s) => s.OpenedDocuments = 2);
            var applicationMode = new ApplicationMode();
            var viewModel = new RateUsDialogViewModel(new RateUsConfig(), new DeploymentContext(), new MSConnectService(applicationMode),
                new QuareFenLoggerAdapter(new ZLoggerBuilder().SetRollingFileName(file + ".log")), new Analytics(), settings, applicationMode,
                new EngagementDialogsSessionState(), null, null);

            viewModel.OnDialogOpened(new RateUsParameters("OpenFilesHappyFlow"));
            viewModel.DoNotShowAgain = true;
            // Closing with DoNotShowAgain set stores the current version and a later date, and
            // clears the counter.
            viewModel.OnDialogClosed();

            var stored = settings.Read<IPdfExtraRateUsSettings>();
            Assert.Equal(ApplicationVersion.GetApplicationVersion(), stored.DoNotShowVersion);
            // A one-day window leaves room for the time between closing the dialog and this check.
            Assert.InRange(stored.DoNotShowBeforeDate, DateTime.UtcNow.AddDays(29), DateTime.UtcNow.AddDays(30));
            Assert.Equal(0, stored.OpenedDocuments);
            File.Delete(file);
        }

        [Fact]
        public void PaperSizes_AreDistinctPortraitSizesInPointsFromMillimetres()
        {
            var sizes = PaperSizeItem.GeneratePaperSizeItems();

            // Every size is portrait: each height is greater than its width.
            Assert.All(sizes, size => Assert.True(size.Height > size.Width));
            // The number of distinct kinds equals the number of sizes, so no paper kind is listed
            // twice.
            Assert.Equal(sizes.Count, sizes.Select(size => size.Kind).Distinct().Count());
            var a4 = sizes.Single(size => size.Kind.ToString() == "A4");
            // Points come from millimetres as mm / 25.4 × 72: A4's 210 mm is about 595.28 pt and
            // its 297 mm about 841.89 pt, within a tolerance of 0.01.
            Assert.Equal(210 / 25.4 * 72, a4.Width, 0.01);
            Assert.Equal(297 / 25.4 * 72, a4.Height, 0.01);
        }

        private sealed class RateUsConfig : IRateUsConfigProvider
        {
            /// <summary>
            /// A fixed configuration of eleven values, so the dialog never reads tags.
            /// </summary>
            public RateUsConfiguration GetRateUsConfiguration() => new(30, 999, 60, null, null, null, null, 3, 3, 10, 3);
        }

        private sealed class Analytics : IGA4Analytics
        {
            /// <summary>
            /// Events are dropped, since this test checks only stored settings.
            /// </summary>
            public void Track(string name, params object[] values)
            {
            }
        }

        private sealed class AppLinks : IAppLinksConfigProvider
        {
            /// <summary>
            /// The base address that the what's new address is built from.
            /// </summary>
            public string GetWhatIsNewUrl() => "https://links.test";
        }
    }
}
