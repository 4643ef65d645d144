/*
 * Maps parsed command-line arguments to the startup command the editor runs. It overrides the base
 * factory's builders so that the open commands also carry an optional extra-action value. The
 * default builder checks keys in a fixed order (scanned files, clipboard, blank page, document
 * revision, combine files) and returns the command for the first match, or null when none applies.
 * The locked-feature dialog service is kept only for the blank-page command.
 */
using PDFEditorApp.CommandLine.Commands;
using MSAppNS;
using QuareFen.CommandLine.Commands;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.LockedFeatures;
using QuareFen.MSConnect;
using PDFCommon;
using PDFCommon.CommandLine.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PDFEditorApp.CommandLine
{
    public class PdfEditorStartupCommandFactory : PdfStartupCommandFactory
    {
        private readonly ILockedFeatureDialogService lockedFeatureDialogService;

        public PdfEditorStartupCommandFactory(MSWindow window, IEventAggregator messenger, ILogger logger, IMSConnectService msConnectService, MSAppNS.Cloud.IMobiDriveIntegration telreZoIntegration, Func<MSAppNS.Utils.Analytics.IGA4Analytics> analyticsFactory, ILockedFeatureDialogService lockedFeatureDialogService)
            : base(window, messenger, logger, msConnectService, telreZoIntegration, analyticsFactory)
        {
            this.lockedFeatureDialogService = lockedFeatureDialogService;
        }

        protected override IStartupCommand CreateOpenFileCommand(Dictionary<string, string> arguments)
        {
            // Uses the indexer, so a missing "open-file" key throws KeyNotFoundException;
            // "extra-action" is optional and stays null when absent.
            var filePath = arguments["open-file"];
            arguments.TryGetValue("extra-action", out var extraAction);

            return new OpenFileCommand(filePath, extraAction, _window);
        }

        protected override IStartupCommand CreateOpenCloudFileCommand(Dictionary<string, string> arguments)
        {
            var driveFile = CreateDriveFileArgument(arguments);

            arguments.TryGetValue("extra-action", out var extraAction);

            return new OpenOrRecoverCloudFileCommand(driveFile, extraAction, _window, msConnectService, telreZoIntegration);
        }

        protected override IStartupCommand CreateOpenTemporaryFileCommand(Dictionary<string, string> arguments)
        {
            // All three keys are optional here; missing ones reach the command as null.
            arguments.TryGetValue("open-temporary-file", out var sourceFilePath);
            arguments.TryGetValue("temp-file-name", out var tempFileName);
            arguments.TryGetValue("extra-action", out var extraAction);

            return new OpenTemporaryFileWithExtraActionCommand(sourceFilePath, tempFileName, extraAction, (PDFMainWindow)_window);
        }

        protected override IStartupCommand CreateOpenSharedLinkCommand(Dictionary<string, string> arguments)
        {
            // The three shared-link keys are required; the indexer throws if any of them is
            // missing.
            var fileAccount = arguments["shared-link-file-account"];
            var fileKey = arguments["shared-link-file-key"];
            var fileName = arguments["shared-link-file-name"];

            arguments.TryGetValue("extra-action", out var extraAction);

            return new CreateOpenSharedLinkCommand(fileAccount, fileKey, fileName, _window, extraAction, msConnectService);
        }

        /// <summary>
        /// Order matters: when several keys are present, the earliest check wins. For example,
        /// "clipboard" together with "blank-page" yields the clipboard command.
        /// </summary>
        protected override IStartupCommand CreateDefaultCommand(IDictionary<string, string> arguments)
        {
            if (arguments.TryGetValue("scanned-source-file", out var scannedFileSource) && !string.IsNullOrWhiteSpace(scannedFileSource))
            {
                // Splitting on ';' keeps empty entries, so "a.png;;b.png" gives three items, one
                // of them empty.
                var sourceFiles = scannedFileSource.Split(';').ToList();
                // double.Parse uses the current culture and throws on malformed text; a missing
                // key gives 0.
                double horizontalDpi = arguments.ContainsKey("scanned-source-file-horizontal-dpi")
                    ? double.Parse(arguments["scanned-source-file-horizontal-dpi"])
                    : 0;
                double verticalDpi = arguments.ContainsKey("scanned-source-file-vertical-dpi")
                    ? double.Parse(arguments["scanned-source-file-vertical-dpi"])
                    : 0;

                // bool.Parse accepts "true" or "false" in any case and throws on anything else.
                bool shouldRecognizeText = arguments.ContainsKey("should-recognize-text")
                    ? bool.Parse(arguments["should-recognize-text"])
                    : false;
                List<string> languages = null;
                if (arguments.TryGetValue("recognize-text-languages", out var recognizeTextLanguages) && !string.IsNullOrWhiteSpace(recognizeTextLanguages))
                {
                    languages = recognizeTextLanguages.Split(';').ToList();
                }
                // Recognition is dropped when no languages were given. For example,
                // "should-recognize-text" set to "true" without "recognize-text-languages" ends up
                // false.
                if (languages == null || !languages.Any())
                {
                    shouldRecognizeText = false;
                }
                // The cast throws InvalidCastException if the window is not a PDFMainWindow; the
                // same holds for the clipboard and blank-page branches.
                return new CreateNewFileFromScannerCommand((PDFMainWindow)_window, sourceFiles, horizontalDpi, verticalDpi, shouldRecognizeText, languages);
            }

            if (arguments.ContainsKey("clipboard"))
            {
                return new CreateNewFileFromClipboardCommand((PDFMainWindow)_window);
            }

            if (arguments.ContainsKey("blank-page"))
            {
                // Missing dimensions default to 400 by 700.
                var width = arguments.ContainsKey("blank-page-width")
                    ? double.Parse(arguments["blank-page-width"])
                    : 400;
                var height = arguments.ContainsKey("blank-page-height")
                    ? double.Parse(arguments["blank-page-height"])
                    : 700;

                return new CreateNewFileWithBlankPageCommand((PDFMainWindow)_window, width, height, lockedFeatureDialogService);
            }

            // The revision key is handed to the base factory only after the scanner, clipboard and
            // blank-page keys have been ruled out.
            if (arguments.ContainsKey("open-document-revision"))
            {
                return base.CreateDefaultCommand(arguments);
            }

            if (arguments.TryGetValue("combine-files", out var filesToCombineArgument))
            {
                // Splits on '|' and drops empty entries, so "a.pdf||b.pdf|" yields two paths.
                return new CombineFilesCommand(filesToCombineArgument.Split('|',System.StringSplitOptions.RemoveEmptyEntries).ToList());
            }

            // Returns null when none of the recognized keys is present.
            return null;
        }
    }
}
