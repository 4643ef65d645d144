/*
 * Decides which upgrade or purchase screen to show and builds the cart parameters for direct
 * upgrades. GoPremiumCommand runs ShowUpgradeOfferDialog. That method offers the
 * premium-to-ultimate upgrade when one is possible and no winback promo applies, and otherwise
 * falls through to ShowPremiumOffers. ShowPremiumOffers chooses between the web paywall and one of
 * three plan dialogs, using configs read at call time. The Upgrade methods and UpgradeSubscription
 * build CartParams and hand them to PdfEditorCartUpgrade, which picks the payment dialog.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using MSAppNS.AppMode;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using MSAppNS.DialogServices.Parameters;
using MSAppNS.DialogServices.Results;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.TagManager.Providers.AppLinks;
using MSAppNS.TagManager.Providers.Prepaid;
using MSAppNS.Utils;
using MSAppNS.Utils.Analytics;
using OfficeSuite.TagManager.AppLinks;
using PDFEditor.Apps.Common.Utils;
using PDFEditorApp.Dialogs;
using PDFEditorApp.InApps;
using PDFEditorApp.TagManager.Configurations;
using Prism.Mvvm;
using Prism.Commands;
using System.Linq;

namespace PDFEditorApp.GoPremium
{
    [ExcludeFromCodeCoverage]
    class WpfPdfEditorUpgraderViewModel : BindableBase, IPdfExtraUpgrader
    {
        private readonly ITrialAvailability trialAvailability;
        private readonly IPromoAvailability promoAvailability;
        private readonly PdfEditorDialogService dialogService;
        private readonly ApplicationMode applicationMode;
        private readonly PdfEditorCartUpgrade cartUpgrade;
        private readonly IWebPaywallConfigProvider webPaywallConfigProvider;
        private readonly IWebPaywallService webPaywallService;
        private readonly IInAppsConfigProvider inAppsConfigProvider;

        public WpfPdfEditorUpgraderViewModel(
            ITrialAvailability trialAvailability,
            IPromoAvailability promoAvailability,
            PdfEditorDialogService dialogService,
            ApplicationMode applicationMode,
            PdfEditorCartUpgrade cartUpgrade,
            IWebPaywallConfigProvider webPaywallConfigProvider
            , IWebPaywallService webPaywallService
            , IInAppsConfigProvider inAppsConfigProvider)
        {
            this.trialAvailability = trialAvailability;
            this.promoAvailability = promoAvailability;
            this.dialogService = dialogService;
            this.applicationMode = applicationMode;
            this.cartUpgrade = cartUpgrade;
            this.webPaywallConfigProvider = webPaywallConfigProvider;
            this.webPaywallService = webPaywallService;
            this.inAppsConfigProvider = inAppsConfigProvider;

            // The command parameter is nullable, so the command can run with no argument.
            GoPremiumCommand = new DelegateCommand<TriggeredBySource?>(ShowUpgradeOfferDialog);
        }

        public System.Windows.Input.ICommand GoPremiumCommand { get; }

        private async void ShowUpgradeOfferDialog(TriggeredBySource? triggeredBySource)
        {
            // A null trigger becomes the enum's default, the value zero.
            var trigger = triggeredBySource.GetValueOrDefault();

            // The upgrade to ultimate needs both an upgradable subscription and a winback state of
            // noPromo; if either fails, the user sees the plan offers, marked as not
            // auto-prompted.
            if (applicationMode.CanUpgradeSubscription
                && promoAvailability.WinbackState == WinbackState.noPromo)
            {
                var stringSource = trigger.ToString();
                GA4UserFlowData userFlowData = new GA4UserFlowData("no hint", trigger);
                await dialogService.ShowUpgradePremiumToUltimateDialog(stringSource, userFlowData);
            }
            else
            {
                var clickedBy = trigger.ToString();
                GA4UserFlowData userFlowData = new GA4UserFlowData("Comparison table", trigger);
                await ShowPremiumOffers(false, clickedBy, userFlowData);
            }
        }

        public Task UpgradeSubscription(string clickedBy, GA4UserFlowData userFlowData)
        {
            // Uses the first upgradable group and the first product id in it; First throws if
            // either sequence is empty, so this needs at least one of each.
            var subscriptionId = applicationMode.UpgradableSubscriptionIds.First();
            var groupId = subscriptionId.Key;
            var productId = subscriptionId.Value.First();
            // The cart is marked as upgrade_plan, pre-selected, not auto-prompted and without
            // trial.
            var cartParams = new CartParams(clickedBy, default, isTrialAvailable: false, groupId, "upgrade_plan", isAutoPrompted: false, isPreSelected: true, productId);

            return cartUpgrade.Upgrade(cartParams, userFlowData, WindowStartupLocation.CenterOwner);
        }

        public Task Upgrade(string clickedBy, string inApp, bool isTrialAvailable, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams)
        {
            // With a trial available the reason is empty; otherwise it is "upgrade".
            string upgradeReason = isTrialAvailable ? string.Empty : "upgrade";
            // cartRedirectParams is dereferenced for Quantity, so it cannot be null here.
            var cartParams = new CartParams(GetClickedBy(clickedBy), discountCode, isTrialAvailable, inApp, upgradeReason, cartRedirectParams, isAutoPrompted: false, isPreSelected: true, cartRedirectParams.Quantity);

            return cartUpgrade.Upgrade(cartParams, userFlowData, WindowStartupLocation.CenterOwner);
        }

        public Task Upgrade(string clickedBy, string inApp, string discountCode, GA4UserFlowData userFlowData, CartRedirectParams cartRedirectParams)
        {
            // Asks trial availability about this in-app, then delegates to the overload above.
            bool isTrialAvailable = trialAvailability.CanStartTrial(inApp);

            return Upgrade(clickedBy, inApp, isTrialAvailable, discountCode, userFlowData, cartRedirectParams);
        }

        private string GetClickedBy(string clickedBy)
        {
            // The promo state enum is read as its number: 0 leaves clickedBy unchanged, while 2
            // turns "menu" into "ltf_offer2_menu".
            int promoNumber = (int)promoAvailability.LongTermFreeUserPromoState;

            return promoNumber == 0 ? clickedBy : $"ltf_offer{promoNumber}_{clickedBy}";
        }

        public async Task ShowPremiumOffers(bool isAutoPrompted, string clickedBy, GA4UserFlowData userFlowData)
        {
            // Configs are read on each call, so a change takes effect at the next offer.
            var webPaywallConfig = webPaywallConfigProvider.GetWebPaywallConfig();

            if (webPaywallConfig.UseWebPaywall)
            {
                await webPaywallService.Open(clickedBy, userFlowData, webPaywallConfig);
            }
            else
            {
                var inAppsConfig = inAppsConfigProvider.GetInAppsConfig();

                // Pricelist2026 wins over the facelifted dialog, which wins over the standard
                // plans dialog. The first two calls are not awaited, so the returned task finishes
                // as soon as they return.
                if (inAppsConfig.UsePricelist2026)
                {
                    dialogService.ShowPricelist2026Dialog(clickedBy, userFlowData);
                }
                else if (inAppsConfig.UseFaceliftedMultiplePlansDialog)
                {
                    dialogService.ShowFaceliftedPlansDialog(clickedBy, userFlowData);
                }
                else
                {
                    await dialogService.ShowPlansDialog(clickedBy, userFlowData);
                }
            }
        }
    }
}
