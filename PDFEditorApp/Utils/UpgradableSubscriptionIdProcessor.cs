/*
 * Works out which subscription plans the current user may upgrade and passes the result to the
 * application mode. Outside store deployments, Process starts a fire-and-forget lookup whose
 * failures go to the logger. It also subscribes to mode changes and reruns the lookup when the
 * premium or ultimate flag flips. The lookup queries the connect service's pricing-plan API only
 * for paid users who are not in a trial; in every other case, and on any exception, it yields
 * null.
 */
using QuareFen;
using QuareFen.MSConnect;
using QuareFen.Windows;
using OfficeSuite.MSConnect;
using PDFEditorApp.InApps;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuareFen.Core.Contracts.Interfaces;
using MSAppNS.AppMode;
using MSAppNS.Utils;
using MSAppNS.Utils.Threading;

namespace PDFEditorApp.Utils
{
    public class UpgradableSubscriptionIdProcessor
    {
        private readonly ApplicationMode applicationMode;
        private readonly IWpfPdfExtraMultiInAppsProvider inAppsProvider;
        private readonly IMSConnectService msConnectService;
        private readonly ILogger logger;
        private readonly bool isNotMicrosoftStore;

        public UpgradableSubscriptionIdProcessor(ApplicationMode applicationMode, IWpfPdfExtraMultiInAppsProvider inAppsProvider,
            IDeploymentContext deploymentContext, IMSConnectService msConnectService, ILogger logger)
        {
            this.applicationMode = applicationMode;
            this.inAppsProvider = inAppsProvider;
            this.msConnectService = msConnectService;
            this.logger = logger;

            isNotMicrosoftStore = !deploymentContext.DeploymentType.IsMicrosoftStore();
        }

        public void Process()
        {
            if (isNotMicrosoftStore)
            {
                ProcessAsync().Forget(logger);

                // Unsubscribing first keeps a repeated Process call from attaching the handler
                // twice.
                applicationMode.ModeChanged -= OnApplicationModeChanged;
                applicationMode.ModeChanged += OnApplicationModeChanged;
            }
        }

        private async void OnApplicationModeChanged(object sender, MSAppNS.AppMode.ApplicationModeChangedEventArgs args)
        {
            // A mode change that flips neither flag does not start a new lookup.
            if (args.OldMode.IsPremium != args.NewMode.IsPremium || args.OldMode.IsUltimate != args.NewMode.IsUltimate)
            {
                await ProcessAsync();
            }
        }

        private async Task ProcessAsync()
        {
            var upgradableSubscriptionIdToGpSubscriptionIds = await GetUpgradableSubscriptionIds();
            // A null result from the lookup is handed over unchanged as well.
            applicationMode.UpdateUpgradableSubscriptionIds(upgradableSubscriptionIdToGpSubscriptionIds);
        }

        private async Task<IReadOnlyDictionary<string, IEnumerable<string>>> GetUpgradableSubscriptionIds()
        {
            if (applicationMode.IsPremium && !applicationMode.InTrial)
            {
                try
                {
                    var user = msConnectService.User;
                    // Only the single in-app product used for subscription upgrades is asked
                    // about, using the signed-in user's account and token.
                    var statuses = await msConnectService.Api.CanOfferPricingPlans(user.Account, user.Token, new[] { inAppsProvider.InAppForSubscriptionUpgrade });
                    // Keeps plans marked upgrade whose subscriptions came from the QuareFen
                    // Store, mapping each plan to those subscription ids.
                    return statuses.Where(x => x.Value.Status == "upgrade" && x.Value.Subscriptions.Any(s => s.OriginName == "QuareFen Store")).ToDictionary(x => x.Key, x => x.Value.Subscriptions.Select(s => s.Id));
                }
                catch
                {
                    // Any failure here, including a missing user, becomes null instead of being
                    // propagated.
                    return null;
                }
            }
            else
                return null;
        }
    }
}
