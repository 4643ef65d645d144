/*
 * Tracks whether the app runs in reader mode, a process-wide flag held in a static property, and
 * keeps it in step with the premium state and with a forced value from the reader-mode
 * configuration. The flag starts from a value persisted under a current-user registry key and
 * falls back to installation data; the static constructor then sets the application name from it.
 * Initialize recomputes the flag and subscribes to mode and configuration changes. Each real
 * change raises IsReaderChanged, renames the application, informs the configuration provider and
 * writes the new value back to the registry.
 */
using QuareFen.Configuration;
using QuareFen.Constants;
using QuareFen.Core;
using QuareFen.Localization.Resources;
using PDFEditorApp.TagManager.Configurations;
using System;
using MSAppNS.AppMode;
using MSAppNS.TagManager.Providers;
using MSAppNS.TagManager.Utils;
using QuareFen.Windows.Registries;
using Microsoft.Win32;
using QuareFen.MSConnect.Services;
using QuareFen.Core.Contracts.Interfaces;

namespace PDFEditorApp.Utils
{
    internal class ReaderModeStateManager
    {
        private readonly IReaderModeConfigProvider readerModeConfigProvider;
        private readonly IApplicationMode applicationMode;
        private readonly IDispatcher dispatcher;

        public static bool IsReader { get; private set; } = InitReaderMode();
        public static event EventHandler IsReaderChanged;

        /// <summary>
        /// Static property initializers run before the static constructor body, so
        /// UpdateApplicationName already sees the initial IsReader value.
        /// </summary>
        static ReaderModeStateManager()
        {
            UpdateApplicationName();
        }

        public ReaderModeStateManager(IReaderModeConfigProvider readerModeConfigProvider, IApplicationMode applicationMode, IDispatcher dispatcher)
        {
            this.readerModeConfigProvider = readerModeConfigProvider;
            this.applicationMode = applicationMode;
            this.dispatcher = dispatcher;
        }

        public void Initialize()
        {
            UpdateReaderMode();

            // Removing each handler before adding it keeps handlers from being attached twice if
            // Initialize is called again.
            applicationMode.ModeChanged -= OnApplicationModeChanged;
            applicationMode.ModeChanged += OnApplicationModeChanged;
            readerModeConfigProvider.Changed -= OnTagManagerConfigChanged;
            readerModeConfigProvider.Changed += OnTagManagerConfigChanged;
        }

        private void UpdateReaderMode()
        {
            var readerMode = GetReaderMode();
            // Nothing is raised, renamed or written when the computed mode equals the current one.
            if (IsReader != readerMode)
            {
                IsReader = readerMode;
                IsReaderChanged?.Invoke(null, EventArgs.Empty);

                UpdateApplicationName();
                readerModeConfigProvider.UpdateIsReader(readerMode);
                // Stored as 1 or 0 so that InitReaderMode can read it back as a nonzero check on
                // the next start.
                RegistryStore.TryWriteRegistry(RegistryHive.CurrentUser, WindowsRegistryConstants.MobiPdfPair.RegistryPath, nameof(IsReader), readerMode ? 1 : 0, RegistryView.Default);
            }
        }

        private bool GetReaderMode()
        {
            // Precedence: premium always turns reader mode off, then a forced configuration value
            // applies, then installation data decides.
            if (applicationMode.IsPremium)
                return false;

            if (readerModeConfigProvider.TryGetForcedReaderMode(out var isReader))
                return isReader;

            return GetReaderModeFromProductsInstallationData();
        }

        private void OnApplicationModeChanged(object sender, ApplicationModeChangedEventArgs e)
        {
            if (e.NewMode.IsPremium != e.OldMode.IsPremium)
            {
                UpdateReaderMode();
            }
        }

        private void OnTagManagerConfigChanged(object sender, EventArgs e)
        {
            // A configuration change only matters for free users when a forced value exists;
            // otherwise the flag stays as it is.
            if (applicationMode.IsFree && readerModeConfigProvider.TryGetForcedReaderMode(out var value))
            {
                UpdateReaderMode();
            }
        }

        private static bool InitReaderMode()
        {
            if (RegistryStore.TryReadRegistry<int>(RegistryHive.CurrentUser, WindowsRegistryConstants.MobiPdfPair.RegistryPath, nameof(IsReader), out var isReader, RegistryView.Default))
                return isReader != 0;

            return GetReaderModeFromProductsInstallationData();
        }

        private static bool GetReaderModeFromProductsInstallationData()
        {
            // True only when the products value exists and contains the marker substring; a
            // missing key gives false.
            return RegistryStore.TryReadRegistry<string>(RegistryHive.CurrentUser, WindowsRegistryConstants.MobiPdfPair.RegistryPath + @"\InstallationData", "products", out var result, RegistryView.Default)
                && result.Contains("mobioffice");
        }

        private static void UpdateApplicationName()
        {
            PdfEditorStrings.UpdateApplicationName(IsReader ? InternationalStrings.PdfReaderApplicationName : InternationalStrings.PdfApplicationName);
        }
    }
}
