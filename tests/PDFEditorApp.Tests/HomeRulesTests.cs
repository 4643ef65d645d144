/*
 * The plain rules of the home screen and its dialogs: the tools list and its saved pins, and the
 * sign-in wizard.
 */
using System.IO;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.Dialogs.Login.SelectLogin;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.QuickInvoice;
using MSAppNS.Utils.Analytics;
using PDFCommon.Utils;
using PDFEditorApp.Dialogs.LogIn;
using PDFEditorApp.Utils;
using PDFEditorApp.ViewModels;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Logging;
using QuareFen.Windows;
using Tests.Shared;
using Xunit;

namespace PDFEditorApp.Tests
{
    public class HomeRulesTests
    {
        /// <summary>
        /// A data folder unique to each run, shared by all tests of the class.
        /// </summary>
        private static readonly string Home = Path.Combine(Path.GetTempPath(), "home-" + Guid.NewGuid());

        /// <summary>
        /// Points XDG_DATA_HOME at the folder before any test of the class runs; the variable is
        /// process-wide, so the static constructor of MonetizationRulesTests, which sets it to its
        /// own folder, also changes it.
        /// </summary>
        static HomeRulesTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
        }

        [Fact]
        public void ToolsList_PutsSavedPinsFirstInTheirOrder_AndIsRebuiltWithFormsAndConvertToolsWhenTheUsersModeGainsThem()
        {
            // Three saved pins in order; ConvertToWord is among them, although the starting mode
            // does not offer it.
            SettingsHelper.PinnedHomeScreenFeatures = new[] { ExtraAction.Compress, ExtraAction.ConvertToWord, ExtraAction.EditTextAndImages };
            var mode = new TestApplicationMode();
            var viewModel = new FeaturesListViewModel(null, null, null, new EventAggregator(), new NoCards(), MonetizationRulesTests.Provider("{}"), null, null,
                mode, null, null, null, new FunctionalitySupport(mode), null, new QuickInvoicePromoProvider(), Logger());

            // An unavailable pin is skipped, so the two pins that exist come first and
            // HeadersAndFooters, the first unpinned tool, follows.
            Assert.Equal(new[] { ExtraAction.Compress, ExtraAction.EditTextAndImages, ExtraAction.HeadersAndFooters },
                viewModel.FeaturesList.Take(3).Select(f => f.Id));
            Assert.DoesNotContain(viewModel.FeaturesList, f => f.Id is ExtraAction.ConvertToWord or ExtraAction.EditForms);

            // Changing the mode rebuilds the list; in this state the convert and forms tools
            // become available.
            mode.Change(new ApplicationModeState(false, false, false, true, true, false));

            // ConvertToWord now takes its saved place between the other pins, and EditForms
            // appears among the unpinned tools before HeadersAndFooters.
            Assert.Equal(new[] { ExtraAction.Compress, ExtraAction.ConvertToWord, ExtraAction.EditTextAndImages, ExtraAction.EditForms, ExtraAction.HeadersAndFooters },
                viewModel.FeaturesList.Take(5).Select(f => f.Id));
            // All three saved pins are marked pinned once every pinned tool exists.
            Assert.Equal(3, viewModel.FeaturesList.Count(f => f.IsPinned));
        }

        [Fact]
        public void SignIn_Mandatory_KeepsCloseOff_AndOnCloseEndsOnboardingWithTheLabel()
        {
            // Onboarding is marked as started, so closing the sign-in can be seen to end it.
            SettingsHelper.OnboardingStarted = true;
            var analytics = new Analytics();
            var wizard = new PdfExtraLogInDialogViewModel(null, null, null, analytics, null, null, null, null, null, null, null, null, null, new ApplicationMode(), null, null);

            // Opened after app start with the label "welcome", and the final true marks the
            // sign-in as mandatory.
            wizard.OnDialogOpened(new LoginDialogParameters("AfterAppStart", "welcome", true));
            Assert.Equal("SelectLogin", wizard.CurrentStep.Id);
            Assert.False(wizard.IsCloseEnabled);

            // Closing goes through the step's own CloseCommand, since the wizard's close stays
            // disabled.
            Assert.IsType<SelectLoginViewModelUpdate2023>(wizard.CurrentStep).CloseCommand.Execute(null);
            Assert.False(SettingsHelper.OnboardingStarted);
            // The event text comes from the Analytics fake below: the name, then its values joined
            // in parentheses.
            Assert.Contains("TrackMandatoryLoginFinished(welcome)", analytics.Events);
        }

        /// <summary>
        /// The log file goes into the temporary data folder.
        /// </summary>
        private static ILogger Logger() => new QuareFenLoggerAdapter(new ZLoggerBuilder().SetRollingFileName(Path.Combine(Home, "home.log")));

        /// <summary>
        /// Offers no web cart card for any background or location.
        /// </summary>
        private sealed class NoCards : IWebCartManager
        {
            public event EventHandler CartChanged;

            public WebCartViewModel GetCard(string background, WebCardLocation location) => null;
        }

        private sealed class Analytics : IGA4Analytics
        {
            public List<string> Events { get; } = new();

            /// <summary>
            /// Records each event as name(v1, v2), so tests can compare plain strings.
            /// </summary>
            public void Track(string name, params object[] values) => Events.Add($"{name}({string.Join(", ", values)})");
        }
    }
}
