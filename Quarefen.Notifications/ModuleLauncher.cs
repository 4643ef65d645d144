/*
 * Responds to an upgrade request by bringing the suite forward. When no suite process from the
 * given module names is running, it starts the last used module in a mode that matches the
 * activation type. Otherwise it picks a running process and brings its window to the front. Before
 * that, it writes the activation type and the process id into shared settings, so the activated
 * process can read why it was brought forward.
 */
using OfficeSuite.Settings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MSAppNS.InstanceRunner;
using MSAppNS.Installations;
using MSAppNS.Settings;
using QuareFen.Wpf.Utils;
using QuareFen.Configuration.LocalStorageSettings;
using Quarefen.Notifications;

namespace QuareFen.Notifications
{
    public class ModuleLauncher
    {
        private readonly IEnumerable<string> moduleNames;
        private readonly ISharedSettingsRepository settings;

        public ModuleLauncher(IEnumerable<string> moduleNames, ISharedSettingsRepository settings)
        {
            this.moduleNames = moduleNames;
            this.settings = settings;
        }

        public void LaunchLastUsedOrActivateRunning(ActivationProcessType activationType)
        {
            // Any exception from process lookup, settings or window activation is swallowed, so a
            // failed attempt leaves the click with no effect instead of propagating.
            try
            {
                IEnumerable<Process> runningOfficeSuiteApps = AppActivationChecker.GetRunningOfficeSuiteApps(moduleNames);
                IApplicationUsageSettings applicationUsage = settings.Read<IApplicationUsageSettings>();
                string lastUsedModule = applicationUsage.LastUsedModule;

                // A fresh launch happens only when nothing is running and a last used module is
                // known; every other case takes the else branch.
                if (runningOfficeSuiteApps.Count() == 0 && !string.IsNullOrWhiteSpace(lastUsedModule))
                {
                    LaunchNewApp(lastUsedModule, activationType);
                }
                else
                {
                    // Process names are compared with the stored module name by exact,
                    // case-sensitive equality.
                    var appToActivate = runningOfficeSuiteApps.FirstOrDefault(app => app.ProcessName == lastUsedModule);

                    if (appToActivate == null)
                    {
                        // Falls back to the first running process: with last used "A" and only "B"
                        // running, "B" is activated.
                        appToActivate = runningOfficeSuiteApps.First();
                    }

                    // The settings are written atomically before the window is brought to the
                    // front.
                    settings.ReadWriteAtomic((IActivationProcessSettings activationProcessSettings) =>
                    {
                        activationProcessSettings.ActivationType = activationType;
                        activationProcessSettings.ActivatedProcessId = appToActivate.Id;
                    });

                    ApplicationUtils.BringWindowToFront(appToActivate);
                }
            }
            catch { }
        }

        private void LaunchNewApp(string lastUsedModule, ActivationProcessType activationType)
        {
            var module = new OfficeSuiteApplications().GetModule(lastUsedModule);

            // Nothing is started when the module is not installed.
            if (!new InstallationChecker().IsMobiOfficeModuleInstalled(module))
            {
                return;
            }

            // Activation types without a case here start nothing.
            switch (activationType)
            {
                case ActivationProcessType.ExpiredTrialWithoutCreditCard:
                    Runner.OpenMobiOfficeModuleWithExpiredTrial(module);
                    break;
                case ActivationProcessType.PostExpiredTrialWithoutCreditCard:
                    Runner.OpenMobiOfficeModuleWithPostExpiredTrial(module);
                    break;
                case ActivationProcessType.TrialReminder:
                    Runner.OpenMobiOfficeModuleWithTrialReminder(module);
                    break;
                case ActivationProcessType.FreeLowOffer:
                    Runner.OpenMobiOfficeModuleWithLowOffer(module);
                    break;
                case ActivationProcessType.FreeHighOffer:
                    Runner.OpenMobiOfficeModuleWithHighOffer(module);
                    break;
            }
        }
    }
}
