/*
 * Stand-in for smaller parts of the maker's app framework: tips of the day
 * (MSAppNS.Controls.Dialogs.TipOfTheDay), the dialog view model that closes itself
 * (MSAppNS.Dialogs.ViewModels), the tag-manager test window (MSAppNS.Dialogs.Views), what's new
 * (MSAppNS.NewFeatures), the licence agreement's admission (MSAppNS.EULA), recorded feedback
 * (MSAppNS.Feedback), the premium-feature command (MSAppNS.Commands) and the web paywall
 * (MSAppNS.Landing).
 */
using System.Windows.Input;
using CommonServiceLocator;
using MSAppNS.AppMode;
using MSAppNS.DialogServices;
using MSAppNS.LockedFeatures;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.Utils.Analytics;
using OfficeSuite.Settings;
using QuareFen.Wpf.Themes;

namespace MSAppNS.Controls.Dialogs.TipOfTheDay
{
    /// <summary>
    /// One tip; the id names it in analytics.
    /// </summary>
    public class TipOfTheDayViewModel(string id)
    {
        public string Id { get; } = id;
    }

    /// <summary>
    /// The tips the app has, by number. The tips' content is the maker's, which is not here: the
    /// stand-in has one tip for each premium feature the app lists, in its order, named by the
    /// feature's id.
    /// </summary>
    public class TipsOfTheDay
    {
        public bool TryGetTipOfTheDay(int tipOfTheDayId, out TipOfTheDayViewModel tipOfTheDay)
        {
            var tips = ServiceLocator.Current.GetInstance<GoPremium.Features.IGeneralPremiumFeatures>().GetFeatures()
                .Select(feature => new TipOfTheDayViewModel(feature.NameResourceKey)).ToList();
            tipOfTheDay = tipOfTheDayId >= 0 && tipOfTheDayId < tips.Count ? tips[tipOfTheDayId] : null;
            return tipOfTheDay != null;
        }
    }

    /// <summary>
    /// What the tip dialog shows: the tip and the trial days offered beside it.
    /// </summary>
    public sealed record TipOfTheDayDialogContent(TipOfTheDayViewModel Tip, int TrialPeriod);

    /// <summary>
    /// When the last tip was shown and which comes next, kept beside the app's data.
    /// </summary>
    public class TipOfTheDayDialogSettings
    {
        private const string Name = "TipOfTheDay";

        /// <summary>
        /// A tip is due when none was shown yet or the delay has passed since the last one; the due
        /// tip's number is claimed and the time recorded.
        /// </summary>
        public bool TryClaimNextTip(DateTime utcNow, int delayInMinutes, out int tipOfTheDayId)
        {
            var displayed = DisplayedDialogs.Read();
            var shownCount = displayed.Keys.Count(key => key.StartsWith(Name, StringComparison.Ordinal));
            var last = displayed.Where(entry => entry.Key.StartsWith(Name, StringComparison.Ordinal)).Select(entry => entry.Value).DefaultIfEmpty(DateTime.MinValue).Max();
            tipOfTheDayId = shownCount;
            if (shownCount > 0 && utcNow - last < TimeSpan.FromMinutes(delayInMinutes))
                return false;

            DisplayedDialogs.Mark(Name + shownCount, utcNow);
            return true;
        }
    }
}

namespace MSAppNS.Dialogs.ViewModels
{
    /// <summary>
    /// A dialog's view model that closes its dialog when PerformClose is set.
    /// </summary>
    public abstract class AutoCloseOnPremiumViewModel(IApplicationMode applicationMode) : DialogAware
    {
        private bool performClose;

        public bool PerformClose
        {
            get => performClose;
            protected set
            {
                if (SetProperty(ref performClose, value) && value)
                    RaiseRequestClose(null);
            }
        }
    }
}

namespace MSAppNS.Dialogs.Views
{
    /// <summary>
    /// The window that shows the tag manager's values, for testing.
    /// </summary>
    public class TestTagManagerConfigDialog : TileWindow
    {
        public TestTagManagerConfigDialog()
        {
            Title = "Tag manager configuration";
            SetBinding(ContentProperty, new System.Windows.Data.Binding());
        }
    }
}

namespace MSAppNS.NewFeatures
{
    /// <summary>
    /// The page that tells what is new in a version: the app names its address templates and its
    /// module; the base address comes from the app links configuration.
    /// </summary>
    public abstract class WhatIsNewFeatures(IApplicationSettingsRepository applicationSettingsRepository, IApplicationThemesManager themesManager,
        IAppLinksConfigProvider appLinksProvider)
    {
        protected abstract string UrlTemplateFormat { get; }

        protected abstract string HaveWhatIsNewUrlTemplateFormat { get; }

        protected abstract string ModuleName { get; }

        /// <summary>
        /// The page for the version in the language; haveNewVersion picks the page that also tells
        /// a newer version is out.
        /// </summary>
        public string GetUrl(string version, string languageCode, bool haveNewVersion = false)
        {
            var format = haveNewVersion ? HaveWhatIsNewUrlTemplateFormat : UrlTemplateFormat;
            return string.Format(format, appLinksProvider.GetWhatIsNewUrl(), ModuleName, version, languageCode);
        }

        /// <summary>
        /// Opens the page once for each version the app runs; true when it was opened now.
        /// </summary>
        public bool ShowIfNewVersion(string fourLetterISOLanguageName)
        {
            var version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "0.0";
            var name = "WhatIsNew " + version;
            if (MSAppNS.Controls.Dialogs.DisplayedDialogs.Read().ContainsKey(name))
            {
                return false;
            }

            MSAppNS.Controls.Dialogs.DisplayedDialogs.Mark(name, DateTime.UtcNow);
            _ = global::Windows.System.Launcher.LaunchUriAsync(new Uri(GetUrl(version, fourLetterISOLanguageName))).AsTask();
            return true;
        }
    }
}

namespace MSAppNS.EULA
{
    /// <summary>
    /// Whether the licence agreement still has to be shown.
    /// </summary>
    public interface IEulaAdmission
    {
        bool ShowEulaIfNeeded();
    }

    /// <summary>
    /// The agreement is accepted in the installer, so the app shows none.
    /// </summary>
    public class EulaAdmission : IEulaAdmission
    {
        public bool ShowEulaIfNeeded() => false;
    }
}

namespace MSAppNS.Feedback
{
    /// <summary>
    /// Lets the user record feedback; the session tells whether recording is possible here.
    /// </summary>
    public interface IRecordFeedbackSession
    {
        bool IsAvailable { get; }
    }

    public interface IRecordFeedbackDialogService
    {
        void ShowRecordFeedbackDialog(string triggeredBy, string fallbackUrl);
    }

    /// <summary>
    /// The recorder sends to the maker's server, which is not here: no session is available, so
    /// feedback goes to the fallback address.
    /// </summary>
    public class RecordFeedbackService : IRecordFeedbackSession, IRecordFeedbackDialogService
    {
        public bool IsAvailable => false;

        public void ShowRecordFeedbackDialog(string triggeredBy, string fallbackUrl) => MSAppNS.Utils.UriUtils.OpenSafe(fallbackUrl);
    }
}

namespace MSAppNS.Commands
{
    /// <summary>
    /// What an event-to-command binding hands its command: the event's arguments and the bound
    /// parameter.
    /// </summary>
    public class EventToCommandArgs(object eventArgs, object commandParameter)
    {
        public object EventArgs { get; } = eventArgs;

        public object CommandParameter { get; } = commandParameter;
    }

    /// <summary>
    /// Runs a premium feature's command only where the user may use the feature: the locked-feature
    /// dialog is shown when needed, and the command runs only if it was not shown.
    /// </summary>
    public class PremiumFeatureCommand(ICommand command, string featureName) : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add => command.CanExecuteChanged += value;
            remove => command.CanExecuteChanged -= value;
        }

        public bool CanExecute(object parameter) => command.CanExecute(parameter);

        public void Execute(object parameter)
        {
            var lockedFeatures = ServiceLocator.Current.GetInstance<ILockedFeatureDialogService>();
            var result = lockedFeatures.ShowLockedFeatureDialogIfNeeded(featureName, null, TriggeredBySource.LockedFeature);
            if (!result.IsDisplayed)
                command.Execute(parameter);
        }
    }
}

