/*
 * Decides when to offer the rate-us dialog by counting opened, saved and converted documents in
 * persisted settings and comparing each count with its threshold from the rate-us configuration.
 * Every entry point first runs one shared gate: no engagement dialog yet this session, automatic
 * dialogs enabled, the do-not-show date passed and no parsable do-not-show version. While the gate
 * is closed, the counters are left untouched. Below the threshold the counter is incremented
 * atomically; reaching the threshold shows the dialog instead, without incrementing. Opens wait
 * for user inactivity through a one-second polling timer, saves wait for dispatcher idle, and
 * conversions show the dialog at once.
 */
using OfficeSuite.Settings;
using PDFCommon.Settings;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.TagManager.Configurations;
using System;
using MSAppNS;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using MSAppNS.DialogServices;

namespace PDFEditorApp.Utils
{
    internal class RateUsProcessor
    {
        private readonly PdfEditorDialogService dialogService;
        private readonly IApplicationSettingsRepository applicationSettingsRepository;
        private readonly IEngagementDialogsSessionState engagementDialogsSessionState;
        /// <summary>
        /// Fetched once in the constructor, so threshold changes the provider makes after
        /// construction are not seen here.
        /// </summary>
        private readonly RateUsConfiguration rateUsConfiguration;

        public RateUsProcessor(IRateUsConfigProvider rateUsConfigProvider, PdfEditorDialogService dialogService, IApplicationSettingsRepository applicationSettingsRepository,
            IEngagementDialogsSessionState engagementDialogsSessionState)
        {
            this.dialogService = dialogService;
            this.applicationSettingsRepository = applicationSettingsRepository;
            this.engagementDialogsSessionState = engagementDialogsSessionState;

            rateUsConfiguration = rateUsConfigProvider.GetRateUsConfiguration();
        }

        public void ProcessOpenDocument()
        {
            if (!ShouldShowRateUsDialog())
                return;

            var settings = applicationSettingsRepository.Read<IPdfExtraRateUsSettings>();
            // The stored count is tested as if this open were already counted. For example, with a
            // threshold of 3 and a stored 1, the value 2 is below the threshold and the counter is
            // bumped to 2; the next open gives 3 and triggers the dialog.
            var openedDocuments = settings.OpenedDocuments + 1;

            if (openedDocuments >= rateUsConfiguration.ShowAfterOpenedDocumentsCount)
            {
                ShowRateUsDialogOnApplicationIdle("OpenFilesHappyFlow");
            }
            else
            {
                // The increment runs inside ReadWriteAtomic instead of writing back the value
                // computed above, so it applies to whatever count is stored at that moment.
                applicationSettingsRepository.ReadWriteAtomic(settings => settings.OpenedDocuments += 1);
            }
        }

        /// <summary>
        /// Returns true only when the dialog has been queued on the dispatcher, and false when the
        /// gate is closed or the threshold is not yet reached.
        /// </summary>
        public bool ProcessSaveDocument()
        {
            if (!ShouldShowRateUsDialog())
                return false;

            var settings = applicationSettingsRepository.Read<IPdfExtraRateUsSettings>();
            var savedDocuments = settings.SavedDocuments + 1;

            if (savedDocuments >= rateUsConfiguration.ShowAfterSavedDocumentsCount)
            {
                // Our goal is to ensure that the decision is evaluated before showing the message. Logic is called before the file is saved.
                // Filesize statistic and Telemetry may not have been reported. This could taint the decision.
                Application.Current.Dispatcher.InvokeAsync(() => ShowRateUsDialog("SaveFilesHappyFlow"), DispatcherPriority.ApplicationIdle);
                return true;
            }

            else
            {
                applicationSettingsRepository.ReadWriteAtomic(settings => settings.SavedDocuments += 1);
            }

            return false;
        }

        public void ProcessSuccessfulConversion()
        {
            if (!ShouldShowRateUsDialog())
                return;

            var settings = applicationSettingsRepository.Read<IPdfExtraRateUsSettings>();
            var convertedDocuments = settings.ConvertedDocuments + 1;

            if (convertedDocuments >= rateUsConfiguration.ShowAfterConvertedDocumentsCount)
            {
                // Unlike the open and save paths, the dialog is requested directly here and is not
                // deferred to idle time.
                ShowRateUsDialog("ConvertFilesHappyFlow");
            }
            else
            {
                applicationSettingsRepository.ReadWriteAtomic(settings => settings.ConvertedDocuments += 1);
            }
        }

        private bool ShouldShowRateUsDialog()
        {
            // Do not spam user with multiple engagement dialogs at once
            if (engagementDialogsSessionState.WasEngagementDialogShown)
                return false;

            var settings = applicationSettingsRepository.Read<IPdfExtraRateUsSettings>();

            if (AppConfiguration.AutoDialogsEnabled)
            {
                if (DateTime.UtcNow > settings.DoNotShowBeforeDate)
                {
                    // TryParse leaves version null when the stored string is missing or
                    // unparsable, and that is the only case that returns true; any stored valid
                    // version suppresses the dialog.
                    System.Version.TryParse(settings.DoNotShowVersion, out var version);
                    if (version == null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }



        private void ShowRateUsDialog(string triggeredBy)
        {
            dialogService.ShowRateUsDialog(new RateUsParameters(triggeredBy));
        }

        private static class IdleTimeDetector
        {
            [DllImport("user32.dll")]
            private static extern bool GetLastInputInfo(ref LastInputInfo lastInputInfo);

            public static TimeSpan GetIdleTime()
            {
                int idleTime = 0;
                var inputInfo = new LastInputInfo();
                // GetLastInputInfo requires cbSize to hold the structure size before the call.
                inputInfo.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(inputInfo);
                inputInfo.dwTime = 0;

                if (GetLastInputInfo(ref inputInfo))
                {
                    int lastInputTime = (int)inputInfo.dwTime;
                    // Both values are millisecond tick counts since system start, so the
                    // difference is the number of milliseconds since the last input event. If the
                    // call fails, the idle time stays 0.
                    idleTime = Environment.TickCount - lastInputTime;
                }

                return new TimeSpan(0, 0, 0, 0, idleTime);
            }

            private struct LastInputInfo
            {
                /// <summary>
                /// The size of the structure, in bytes.
                /// </summary>
                public uint cbSize;

                /// <summary>
                /// The tick count when the last input event was received.
                /// </summary>
                public uint dwTime;
            }
        }

        private void ShowRateUsDialogOnApplicationIdle(string triggeredBy)
        {
            var timer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromSeconds(1),
            };

            // onTick is declared before it is assigned so that the lambda can refer to itself when
            // it unsubscribes.
            EventHandler onTick = null;
            onTick = (o, a) =>
            {
                // Checked every second; until the user has been idle for the configured number of
                // seconds, the tick does nothing.
                if (IdleTimeDetector.GetIdleTime().TotalSeconds >= rateUsConfiguration.ShowAfterOpenedDocumentInactivitySeconds)
                {
                    // Show dialog only if the app is in the foreground already
                    if (Application.Current.Windows.Cast<Window>().Any(w => w.IsActive))
                    {
                        // Unsubscribing and stopping ensures this timer shows the dialog only once;
                        // until then the timer keeps running indefinitely. A dialog another open
                        // already showed this session is not shown again.
                        timer.Tick -= onTick;
                        timer.Stop();
                        if (!engagementDialogsSessionState.WasEngagementDialogShown)
                            ShowRateUsDialog(triggeredBy);
                    }
                }
            };
            timer.Tick += onTick;
            timer.Start();
        }
    }
}
