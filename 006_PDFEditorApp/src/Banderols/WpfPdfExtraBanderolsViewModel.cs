using PDFEditorApp.Banderols.LongTermFreeUserBanderol;
using PDFEditorApp.InApps;
using PDFEditorApps.Banderols.ExtendLicenseBanderol;
using QuareFen.AutoUpdate;
using QuareFen.Banderols.UI;
using QuareFen.Banderols.UI.UpdateBanderol;
using QuareFen.Controls.Dialogs.Trial;
using QuareFen.Controls.Dialogs.Trial.TrialAvailability;
using System;
using System.Windows.Threading;
using PDFEditor.Apps.Common.Utils;
using QuareFen.Account;
using QuareFen.AppMode;
using QuareFen.DialogServices;
using QuareFen.MSConnect;
using QuareFen.MSConnect.AppInfo;
using QuareFen.MSConnect.Upgrade;
using QuareFen.OfficeSuiteUrl;
using QuareFen.TagManager.Providers.InApps;
using QuareFen.TagManager.Providers.ViewMode;
using PDFEditorApp.Banderols.RedactBanderol;
using QuareFen.Controls.Dialogs.Winback;
using QuareFen.Utils.Analytics;

namespace PDFEditorApp.Banderols
{
    public class WpfPdfExtraBanderolsViewModel : WpfBanderolsViewModel
    {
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
                if (state == PDFEditorApp.InApps.WinbackState.Stopped)
                {
                    RemoveBanderolCore<PdfExtraExtendLicenseBanderolViewModel>();
                }
            };

            promoAvailability.LongTermFreeUserPromoStateChanged += delegate (object _, LongTermFreeUserPromoState state)
            {
                if (state == LongTermFreeUserPromoState.Stopped)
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
            RemoveBanderolCore<T>();

            this.Banderols.Add(banderol);
        }

        protected override bool ShouldHandleWinbackMode()
        {
            // Winback is handled through promoAvailability events above instead of in the base
            // class.
            return false;
        }

        protected override BanderolNameComparer GetComparer()
        {
            return new PdfExtraBanderolNameComparer();
        }
    }
}
