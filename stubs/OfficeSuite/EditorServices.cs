/*
 * Stand-in for the maker's app services the editor app names (MSAppNS.ApplicationLifetime,
 * MSAppNS.EventArguments, MSAppNS.MSFactoryCreater, the recent-folders
 * storage) and the PDF layer's document services (PDFCommon.Document, PDFCommon.PubSubEvents,
 * PDFCommon.PDFExtraApps, MSAppNS.PDFControlsAdapter.Impl, PDFCommon.Dialogs.Evrotrust,
 * PDFControls.Common.Resources). Remote signing is a host: no identity is set up here.
 */
using System.Windows;
using MSAppNS.Controls.FileMenuWindow.SaveAs.ViewModels;
using MSAppNS.MSConnect;
using MSAppNS.AppMode;

namespace MSAppNS.ApplicationLifetime
{
    public interface IApplicationLifetime
    {
    }

    public class ApplicationLifetime : IApplicationLifetime
    {
    }
}

namespace MSAppNS.EventArguments
{
    public class UserInfoArgs(UserInfo userInfo) : EventArgs
    {
    }
}

namespace MSAppNS.MSFactoryCreater
{
    public static class FactoryCreater
    {
        public static FileMenuPrintViewModel CreateFileMenuPrintViewModel(IApplicationMode applicationMode) => new();
    }
}

namespace MSAppNS.RecentFiles.RecentFileStorages.LocalStorage
{
    /// <summary>
    /// The folders the user saved to, latest first, kept for this run.
    /// </summary>
    public class RecentFoldersStorage : IRecentFoldersStorage
    {
        public List<string> Folders { get; } = new();

        public void Add(string folder)
        {
            Folders.Remove(folder);
            Folders.Insert(0, folder);
        }
    }
}

namespace PDFCommon.Utils
{
    public static class PdfSupportedExtensions
    {
        public static string[] AllSupportedExtensions { get; } = { ".pdf" };
    }
}

namespace PDFCommon.Document
{
    public interface IOpenFileConverter
    {
        Task<string> ConvertAsync(string filePath);
    }

    /// <summary>
    /// Gives the PDF to open for a file: a PDF as it is; another file only where the user may
    /// convert documents (none, when the locked-feature prompt was shown). The engine that
    /// converts is not here: the file opens as an empty document under its own name, as every
    /// file does here.
    /// </summary>
    public class PdfOpenFileConverter(MSAppNS.LockedFeatures.ILockedFeatureDialogService lockedFeatures) : IOpenFileConverter
    {
        public Task<string> ConvertAsync(string filePath)
        {
            if (Utils.PdfSupportedExtensions.AllSupportedExtensions.Contains(System.IO.Path.GetExtension(filePath), StringComparer.OrdinalIgnoreCase))
                return Task.FromResult(filePath);

            var result = lockedFeatures.ShowLockedFeatureDialogIfNeeded("Convert Documents To Pdf", null, MSAppNS.Utils.Analytics.TriggeredBySource.LockedFeature);
            return Task.FromResult(!result.IsDisplayed ? filePath : null);
        }
    }
}

namespace PDFCommon.PubSubEvents
{
    public class ReadModeClosedEvent : Prism.Events.PubSubEvent
    {
    }
}

namespace PDFCommon.PDFExtraApps
{
    public static class ApplicationVersion
    {
        public static string GetApplicationVersion() => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
    }
}

namespace PDFCommon.Dialogs.Evrotrust
{
    public sealed record EvrotrustConfiguration(bool IsEnabled, string LearnMoreUrl, string ContactSupportUrl);

    public interface IEvrotrustConfigProvider
    {
    }

    public sealed record RemoteIdentity(string Name);

    public sealed record RemoteIdentityResult(RemoteIdentity RemoteIdentity);

    /// <summary>
    /// The remote signing identities set up on this machine, one name a line in the user's cache.
    /// </summary>
    public class RemoteIdentityStore(string filePath)
    {
        public static RemoteIdentityStore Create(PDF.Controls.Environment environment) =>
            new(System.IO.Path.Combine(environment.UserCacheDir, "remote-identities.txt"));

        public IReadOnlyList<RemoteIdentity> GetIdentities() =>
            System.IO.File.Exists(filePath) ? System.IO.File.ReadAllLines(filePath).Select(name => new RemoteIdentity(name)).ToList() : [];
    }
}

namespace PDFCommon
{
    using MSAppNS;
    using MSAppNS.Controls.Dialogs.TipOfTheDay;
    using MSAppNS.DialogServices;
    using MSAppNS.DialogServices.Parameters;
    using MSAppNS.DialogServices.Results;
    using PDFCommon.Dialogs.Evrotrust;

    /// <summary>
    /// The framework's dialogs: each opens modally over the main window showing what it is given.
    /// The payment dialog ends with nothing bought and no fallback offer.
    /// </summary>
    public class PdfDialogService : IDialogsService, IMultiplePlansDialogService, IUpdateDialogService, IActivateKeyDialogService, IPaymentDialogService
    {
        public virtual void ShowUwpSubscriptionExpiredDialog() => ShowDialog(null);

        public void ShowActivateKeyDialog(string activationKey) => ShowDialog(activationKey);

        public void ShowActivateWithKeyDialog(ActivateKeyDialogParameters parameters) => ShowDialog(parameters);

        public void ShowTipOfTheDayDialog(TipOfTheDayViewModel tipOfTheDay, int trialPeriod) => ShowDialog(new TipOfTheDayDialogContent(tipOfTheDay, trialPeriod));

        public void ShowMsiCleanupDialog() => ShowDialog(null);

        public virtual void ShowLogInDialog(string clickedBy) => ShowDialog(new LoginDialogParameters(clickedBy, null, false));

        public void ShowPaymentDialog(PaymentDialogParameters parameters, Action<IDialogResult> onClosed, WindowStartupLocation windowStartupLocation)
        {
            ShowDialog(parameters, windowStartupLocation);
            onClosed?.Invoke(new PaymentDialogResult(false));
        }

        private static void ShowDialog(object content, WindowStartupLocation startupLocation = WindowStartupLocation.CenterOwner)
        {
            var owner = Application.Current?.MainWindow;
            var window = new TileWindow { DataContext = content, Content = content, WindowStartupLocation = startupLocation };
            if (owner is { IsLoaded: true })
                window.Owner = owner;
            window.ShowDialog();
        }

        /// <summary>
        /// Setting up remote signing is done with the signing service, which is not here: the
        /// setup ends with no identity.
        /// </summary>
        public void ShowEvrotrustSetupDialog(Action<object> onClosed) => onClosed(new RemoteIdentityResult(null));
    }
}

namespace PDFControls.Common.Resources
{
    /// <summary>
    /// The PDF editor's images, looked up by key in the application's resources.
    /// </summary>
    public class PdfImageLibrary
    {
        public object GetImage(string key) => Application.Current?.TryFindResource(key);
    }
}

namespace PDFCommon.DIConfig
{
    using Microsoft.Extensions.DependencyInjection;

    public static class RegistrationExtensions
    {
        /// <summary>
        /// The PDF layer's own services.
        /// </summary>
        public static IServiceCollection RegisterPdfCommonServices(IServiceCollection services) =>
            services.AddSingleton<PdfDialogService>();
    }
}
