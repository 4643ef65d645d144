/*
 * Stand-in for the maker's start-up commands (QuareFen.CommandLine.Commands,
 * PDFCommon.CommandLine.Commands): the command line read into key/value pairs, the command each
 * form asks for, and the commands that hand a file to the main window once it is loaded.
 */
using MSAppNS;
using MSAppNS.Cloud;
using MSAppNS.DialogServices;
using MSAppNS.Utils.Analytics;
using PDFCommon;
using Prism.Events;
using QuareFen.CommandLine.Commands;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;

namespace QuareFen.CommandLine.Commands
{
    /// <summary>
    /// What the app does once its window is loaded, chosen from the command line.
    /// </summary>
    public interface IStartupCommand
    {
        Task Execute();
    }

    public class OpenOrRecoverCloudFileCommandBase(DriveFile driveFile, MSWindow window, IDialogsService dialogService,
        IMSConnectService msConnectService, IMobiDriveIntegration mobiDriveIntegration) : IStartupCommand
    {
        protected readonly MSWindow window = window;

        public Task Execute() => TryOpen();

        protected virtual Task TryOpen() => window.OpenOrRecoverCloudFile(driveFile, null);
    }

    /// <summary>
    /// Opens a file shared by link: from the user's own drive when it is the signed-in user's,
    /// otherwise as a shared file.
    /// </summary>
    public class OpenSharedLinkCommand(string fileAccount, string fileKey, string fileName, MSWindow window,
        IMSConnectService msConnectService) : IStartupCommand
    {
        protected readonly MSWindow _window = window;

        public Task Execute()
        {
            if (msConnectService is IUserProvider { User: { IsLogged: true } user } && user.Account == fileAccount)
                return OpenOrRecoverCloudFile(new DriveFile { Account = fileAccount, Key = fileKey, Name = fileName });

            return OpenOrRecoverSharedFile(new SharedFile(fileAccount, fileKey, fileName));
        }

        protected virtual Task OpenOrRecoverCloudFile(DriveFile driveFile) => _window.OpenOrRecoverCloudFile(driveFile, null);

        protected virtual Task OpenOrRecoverSharedFile(SharedFile sharedFile) => _window.OpenOrRecoverSharedLink(sharedFile);
    }
}

namespace PDFCommon.CommandLine.Commands
{
    public class OpenFileCommandBase(string filePath, MSWindow window) : IStartupCommand
    {
        protected readonly MSWindow window = window;

        public virtual Task Execute() => window.OpenOrRecoverLocalFile(filePath, true);
    }

    public abstract class CreateNewFileCommand(PDFMainWindow window) : IStartupCommand
    {
        protected readonly PDFMainWindow window = window;

        public Task Execute() => Create();

        protected abstract Task Create();
    }

    /// <summary>
    /// Reads the command line ("--key=value", "--flag", or a bare file path for "open-file") and
    /// picks the command for it: open a file, a cloud file, a temporary file or a shared link, and
    /// otherwise the app's default; with no argument, none.
    /// </summary>
    public abstract class PdfStartupCommandFactory(MSWindow window, IEventAggregator messenger, ILogger logger,
        IMSConnectService msConnectService, IMobiDriveIntegration telreZoIntegration, Func<IGA4Analytics> analyticsFactory)
    {
        protected readonly MSWindow _window = window;
        protected readonly IMSConnectService msConnectService = msConnectService;
        protected readonly IMobiDriveIntegration telreZoIntegration = telreZoIntegration;

        public IStartupCommand Create(IEnumerable<string> commandLine)
        {
            var arguments = Parse(commandLine);
            if (arguments.Count == 0)
                return null;

            if (arguments.ContainsKey("open-file"))
                return CreateOpenFileCommand(arguments);

            if (arguments.ContainsKey("open-cloud-file"))
                return CreateOpenCloudFileCommand(arguments);

            if (arguments.ContainsKey("open-temporary-file"))
                return CreateOpenTemporaryFileCommand(arguments);

            if (arguments.ContainsKey("shared-link-file-key"))
                return CreateOpenSharedLinkCommand(arguments);

            return CreateDefaultCommand(arguments);
        }

        public static Dictionary<string, string> Parse(IEnumerable<string> commandLine)
        {
            var arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var argument in commandLine)
            {
                if (argument.StartsWith("--"))
                {
                    var separator = argument.IndexOf('=');
                    if (separator < 0)
                        arguments[argument[2..]] = string.Empty;
                    else
                        arguments[argument[2..separator]] = argument[(separator + 1)..];
                }
                else
                {
                    arguments.TryAdd("open-file", argument);
                }
            }

            return arguments;
        }

        protected DriveFile CreateDriveFileArgument(Dictionary<string, string> arguments)
        {
            arguments.TryGetValue("cloud-file-account", out var account);
            arguments.TryGetValue("cloud-file-name", out var name);
            return new DriveFile { Account = account, Key = arguments["open-cloud-file"], Name = name };
        }

        protected abstract IStartupCommand CreateOpenFileCommand(Dictionary<string, string> arguments);

        protected abstract IStartupCommand CreateOpenCloudFileCommand(Dictionary<string, string> arguments);

        protected abstract IStartupCommand CreateOpenTemporaryFileCommand(Dictionary<string, string> arguments);

        protected abstract IStartupCommand CreateOpenSharedLinkCommand(Dictionary<string, string> arguments);

        /// <summary>
        /// A revision of a document opens as its file.
        /// </summary>
        protected virtual IStartupCommand CreateDefaultCommand(IDictionary<string, string> arguments)
        {
            return arguments.TryGetValue("open-document-revision", out var revision)
                ? new OpenFileCommandBase(revision, _window)
                : null;
        }
    }
}
