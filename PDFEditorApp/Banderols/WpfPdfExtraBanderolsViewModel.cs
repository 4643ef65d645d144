/*
 * Extends the shared banner host with the editor's own rules. It removes the extend-license and
 * long-term free user banners when their promos end, keeps at most one banner of each type when
 * adding, and supplies a comparer that ranks the editor's banners after the base ones. The promo
 * subscriptions are made once in the constructor. The base class's winback handling is switched
 * off by ShouldHandleWinbackMode returning false, so these events are the only winback path here.
 */
using PDFEditorApp.Banderols.LongTermFreeUserBanderol;
using PDFEditorApp.InApps;
using PDFEditorApp.Banderols.ExtendLicenseBanderol;
using MSAppNS.AutoUpdate;
using MSAppNS.Banderols.UI;
using MSAppNS.Banderols.UI.UpdateBanderol;
using MSAppNS.Controls.Dialogs.Trial;
using MSAppNS.Controls.Dialogs.Trial.TrialAvailability;
using System;
using System.Linq;
using System.Windows.Threading;
using PDFEditor.Apps.Common.Utils;
using MSAppNS.Account;
using MSAppNS.AppMode;
using MSAppNS.DialogServices;
using QuareFen.MSConnect;
using MSAppNS.MSConnect.AppInfo;
using MSAppNS.MSConnect.Upgrade;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.TagManager.Providers.InApps;
using MSAppNS.TagManager.Providers.ViewMode;
using PDFEditorApp.Banderols.RedactBanderol;
using MSAppNS.Controls.Dialogs.Winback;
using MSAppNS.Utils.Analytics;

namespace PDFEditorApp.Banderols
{
    public class WpfPdfExtraBanderolsViewModel : WpfBanderolsViewModel
    {
        /// <summary>
        /// Every dependency except promoAvailability goes straight to the base constructor.
        /// promoAvailability is not stored in a field; it is used only to attach the two handlers
        /// below.
        /// </summary>
        public WpfPdfExtraBanderolsViewModel(
            Dispatcher dispatcher,
            ApplicationMode applicationMode,
            IOfficeSuiteUrlBuilder urlBuilder,
            IManageAccount manageAccount,
            IAppInfo appInfo,
            IMSConnectService msConnectService,
            ITrialAvailability trialAvailability,
            IUpgrader upgrader,
            IInApps inAppsProvider,
            IViewModeConfigurationProvider viewModeConfigProvider,
            IDialogsService dialogService,
            Func<BanderolChangedNotification> banderolChangedNotificationFactory,
            OfficeSuite.Settings.ISharedSettingsRepository sharedSettingsRepository,
            IUpdateChannelStore updateChannelStore,
            IPromoAvailability promoAvailability,
            TrialDurationGetter trialDurationGetter,
            IGA4Analytics analytics,
            IWinbackAdmission winbackAdmission,
            QuareFen.Core.Contracts.Interfaces.IDateTimeProvider dateTimeProvider)
            : base(dispatcher,
                applicationMode,
                urlBuilder,
                manageAccount,
                appInfo,
                msConnectService,
                trialAvailability,
                upgrader,
                inAppsProvider,
                viewModeConfigProvider,
                dialogService,
                banderolChangedNotificationFactory,
                sharedSettingsRepository,
                updateChannelStore,
                trialDurationGetter,
                analytics,
                winbackAdmission,
                dateTimeProvider) 
        {
            // When the winback promo stops, its extend-license banner is removed.
            promoAvailability.WinBackStateChanged += delegate (object _, PDFEditorApp.InApps.WinbackState state)
            {
                // Any other winback state leaves an existing banner in place; this handler never
                // adds one.
                if (state == PDFEditorApp.InApps.WinbackState.noPromo)
                {
                    RemoveBanderolCore<PdfExtraExtendLicenseBanderolViewModel>();
                }
            };

            promoAvailability.LongTermFreeUserPromoStateChanged += delegate (object _, LongTermFreeUserPromoState state)
            {
                // As with winback, only noPromo has an effect, and it only removes the banner.
                if (state == LongTermFreeUserPromoState.noPromo)
                {
                    RemoveBanderolCore<LongTermFreeUserBanderolViewModel>();
                }
            };
        }

        /// <summary>
        /// Replaces any existing banner of the same type, so at most one of each type is shown.
        /// </summary>
        public void AddBanderol<T>(T banderol) where T : BanderolViewModel
        {
            // Matched on the banner's own type, since T may be only the declared base type.
            foreach (var sameType in this.Banderols.Where(b => b.GetType() == banderol.GetType()).ToList())
                this.Banderols.Remove(sameType);

            // Removal runs before the add, so the new instance is never taken out with the old
            // ones. For example, if a LongTermFreeUserBanderolViewModel is already in the list, it
            // is removed and the new one is appended at the end.
            this.Banderols.Add(banderol);
        }

        /// <summary>
        /// Returning true would let the base class react to winback mode as well, alongside the
        /// promoAvailability handlers.
        /// </summary>
        protected override bool ShouldHandleWinbackMode()
        {
            // Winback is handled through promoAvailability events above instead of in the base
            // class.
            return false;
        }

        protected override BanderolNameComparer GetComparer()
        {
            // A new comparer is built on each call, but its static constructor runs only once per
            // process. The editor's ranks are therefore added to the shared order table only once.
            return new PdfExtraBanderolNameComparer();
        }
    }
}
