#pragma warning disable
#nullable enable
#if NET8_0_OR_GREATER
#pragma warning disable CS9113
#endif
#if NET9_0_OR_GREATER
#pragma warning disable IDE0300,IDE0305
#endif
namespace PdfExtra.ServiceHost
{
  using global::QuareFen.PackageUpdater.Service;
  using global::QuareFen.Windows.Packages;
  using global::System;
  using global::System.Collections;
  using global::System.Collections.Generic;
  using global::System.Collections.Immutable;
  using global::System.Runtime.CompilerServices;
  using global::System.Threading.Tasks;
  
  [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  internal partial class Composition: global::System.IDisposable
  {
    private readonly Composition _rootM11D25di;
    private readonly global::System.Threading.Lock _lockM11D25di;
    private object[] _disposablesM11D25di;
    private int _disposeIndexM11D25di;
    private global::QuareFen.Services.ServiceHostEnvironmentFactory _singletonServiceHostEnvironmentFactoryM11D25di81;
    private global::ServiceHostConfiguration _singletonServiceHostConfigurationM11D25di215;
    private global::QuareFen.Windows.Packages.AppInfoProvider _singletonAppInfoProviderM11D25di223;
    private global::QuareFen.Windows.DeploymentContext _singletonDeploymentContextM11D25di56;
    private global::QuareFen.Windows.ApplicationRecoveryAndRestart _singletonApplicationRecoveryAndRestartM11D25di82;
    private global::QuareFen.Core.MutexFactory _singletonMutexFactoryM11D25di83;
    private global::QuareFen.Telemetry.SentryIO.SentryIOTelemetry _singletonSentryIOTelemetryM11D25di54;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di58;
    private global::QuareFen.Windows.Threading.CrossProcessDataBroadcasterFactory _singletonCrossProcessDataBroadcasterFactoryM11D25di85;
    private global::QuareFen.Services.Configuration.PackageInstallConfigurationManager _singletonPackageInstallConfigurationManagerM11D25di171;
    private global::System.Func<string, global::QuareFen.Windows.IStartupPipeline> _singletonFuncM11D25di177;
    private global::QuareFen.Services.Execution.ServiceOperationExecutor _singletonServiceOperationExecutorM11D25di86;
    private global::QuareFen.Services.FaultHandling.ServiceFaultHandlerFactory _singletonServiceFaultHandlerFactoryM11D25di87;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di69;
    private global::System.Func<global::QuareFen.Services.MicroServices.PrimaryTilePinningService> _singletonFuncM11D25di205;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di68;
    private global::System.Func<global::QuareFen.Services.MicroServices.ResourcePackageInstallationService> _singletonFuncM11D25di201;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di66;
    private global::System.Func<global::QuareFen.TagManagerDownloader.Service.TagManagerDownloaderService> _singletonFuncM11D25di182;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di65;
    private global::System.Func<global::QuareFen.Services.MicroServices.ApplicationRestartService> _singletonFuncM11D25di178;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di64;
    private global::System.Func<global::QuareFen.Services.MicroServices.AppCenterUninstallService> _singletonFuncM11D25di172;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di67;
    private global::System.Func<global::QuareFen.Services.MicroServices.BackgroundTaskRegistrationService> _singletonFuncM11D25di162;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di61;
    private global::System.Func<global::QuareFen.Services.MicroServices.WindowsPackageShortcutsService> _singletonFuncM11D25di125;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di60;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di59;
    private global::QuareFen.Services.Logging.ServiceLoggerFactory _singletonServiceLoggerFactoryM11D25di57;
    private global::QuareFen.PackageUpdater.Service.PackageUpdaterLogger _singletonPackageUpdaterLoggerM11D25di92;
    private global::System.TimeProvider _singletonTimeProviderM11D25di112;
    private global::QuareFen.Configuration.TestConfiguration _singletonTestConfigurationM11D25di73;
    private global::QuareFen.Configuration.ReloadingXDocumentProvider _singletonReloadingXDocumentProviderM11D25di72;
    private global::QuareFen.Configuration.XDocumentLoader _singletonXDocumentLoaderM11D25di71;
    private global::QuareFen.PackageUpdater.Service.PackageUpdateContext _singletonPackageUpdateContextM11D25di111;
    private global::QuareFen.PackageUpdater.Service.CheckForUpdateStateHandler _singletonCheckForUpdateStateHandlerM11D25di107;
    private global::QuareFen.PackageUpdater.Service.UpdateRegisteredStateHandler _singletonUpdateRegisteredStateHandlerM11D25di110;
    private global::QuareFen.PackageUpdater.Service.RegisterStagedUpdateStateHandler _singletonRegisterStagedUpdateStateHandlerM11D25di109;
    private global::QuareFen.PackageUpdater.Service.FinalizePreviousPackageUpdateStateHandler _singletonFinalizePreviousPackageUpdateStateHandlerM11D25di108;
    private global::QuareFen.PackageUpdater.Service.CheckForPackageUpdateIntervalProvider _singletonCheckForPackageUpdateIntervalProviderM11D25di79;
    private global::QuareFen.PackageUpdater.Service.UninstallDeprecatedOptionalPackagesHandler _singletonUninstallDeprecatedOptionalPackagesHandlerM11D25di116;
    private global::QuareFen.Windows.UpdateUriProvider _singletonUpdateUriProviderM11D25di77;
    private global::QuareFen.Windows.Packages.AppInstallerDownloader _singletonAppInstallerDownloaderM11D25di113;
    private global::QuareFen.PackageUpdater.Service.PackageContainerShutdownGuard _singletonPackageContainerShutdownGuardM11D25di115;
    private global::QuareFen.Windows.Packages.PackageUpdateRepository _singletonPackageUpdateRepositoryM11D25di88;
    private global::QuareFen.Windows.LocalAppSettings _singletonLocalAppSettingsM11D25di176;
    private global::QuareFen.Telemetry.SentryIO.TelemetryRuntime _singletonTelemetryRuntimeM11D25di55;
    private global::QuareFen.Windows.Packages.CriticalProcesses _singletonCriticalProcessesM11D25di76;
    private global::QuareFen.Diagnostics.IProcessRegistry _singletonIProcessRegistryM11D25di52;
    private global::QuareFen.Windows.Diagnostics.ProcessRegistryFactory _singletonProcessRegistryFactoryM11D25di51;
    private global::QuareFen.Windows.UpdateChannelTypeProvider _singletonUpdateChannelTypeProviderM11D25di74;
    private global::QuareFen.Windows.ClientVersionProvider _singletonClientVersionProviderM11D25di78;
    private global::QuareFen.Windows.ABTests.PermileProvider _singletonPermileProviderM11D25di194;
    private global::QuareFen.Configuration.Installer.IInstallDataRegistries _singletonIInstallDataRegistriesM11D25di193;
    private global::QuareFen.Constants.ProductRegistryPair _singletonProductRegistryPairM11D25di220;
    private global::QuareFen.Constants.Analytics.DefaultAnalyticsConfiguration _singletonDefaultAnalyticsConfigurationM11D25di221;
    private global::QuareFen.Services.Configuration.InstallConfigurationDataSourceFactory _singletonInstallConfigurationDataSourceFactoryM11D25di170;
    private global::QuareFen.Configuration.Installer.InstallConfigurationNonTransientDataStoreFactory _singletonInstallConfigurationNonTransientDataStoreFactoryM11D25di168;
    private global::QuareFen.Configuration.Installer.FileInstallConfigurationDataStore _singletonFileInstallConfigurationDataStoreM11D25di166;
    private global::QuareFen.Windows.Installer.AppInstallerInstallConfigurationDataSource _singletonAppInstallerInstallConfigurationDataSourceM11D25di169;
    private global::QuareFen.Configuration.Installer.DefaultInstallConfigurationDataGenerator _singletonDefaultInstallConfigurationDataGeneratorM11D25di167;
    private global::QuareFen.Constants.AppInfo.MsConnectAppInfo _singletonMsConnectAppInfoM11D25di238;
    private global::QuareFen.PackageUpdater.Service.NotificationsSender _singletonNotificationsSenderM11D25di91;
    private global::QuareFen.PackageUpdater.Service.AppLauncher _singletonAppLauncherM11D25di114;
    private global::QuareFen.PackageUpdater.Service.PackageUpdateRegistrar _singletonPackageUpdateRegistrarM11D25di93;
    private global::QuareFen.PackageUpdater.Service.PackageUpdateManager _singletonPackageUpdateManagerM11D25di96;
    private global::QuareFen.PackageUpdater.Service.NullAppCloseNotifier _singletonNullAppCloseNotifierM11D25di214;
    private global::QuareFen.PackageUpdater.Service.UpdateDownloader _singletonUpdateDownloaderM11D25di94;
    private global::QuareFen.PackageUpdater.Service.UpdateStager _singletonUpdateStagerM11D25di95;
    private global::QuareFen.PackageUpdater.Service.PackageDependenciesProvider _singletonPackageDependenciesProviderM11D25di103;
    private global::QuareFen.Windows.Packages.ExternalPackageInstallationManager _singletonExternalPackageInstallationManagerM11D25di100;
    private global::QuareFen.Windows.Packages.ExternalPackageInstallationDetector _singletonExternalPackageInstallationDetectorM11D25di99;
    private global::QuareFen.Windows.Packages.ExternalPackageInstaller _singletonExternalPackageInstallerM11D25di101;
    private global::QuareFen.Windows.Packages.ComInstanceProvider _singletonComInstanceProviderM11D25di102;
    private global::QuareFen.Windows.Packages.WebView2Installer _singletonWebView2InstallerM11D25di97;
    private global::QuareFen.Windows.Packages.WebView2InstallationDetector _singletonWebView2InstallationDetectorM11D25di98;
    private global::QuareFen.Windows.Packages.AppInstallerDependenciesProvider _singletonAppInstallerDependenciesProviderM11D25di104;
    private global::QuareFen.Windows.Packages.AppxPackageReaderFactory _singletonAppxPackageReaderFactoryM11D25di105;
    private global::QuareFen.Windows.Packages.AppxManifestReader _singletonAppxManifestReaderM11D25di106;
    private global::QuareFen.Windows.AsyncXDocumentLoader _singletonAsyncXDocumentLoaderM11D25di197;
    private global::QuareFen.PackageUpdater.Service.PackageUpdateValidator _singletonPackageUpdateValidatorM11D25di117;
    private global::QuareFen.Windows.ProcessLauncher _singletonProcessLauncherM11D25di121;
    private global::QuareFen.Windows.Shortcuts.WindowsPackageShortcutsManager _singletonWindowsPackageShortcutsManagerM11D25di129;
    private global::System.Func<global::QuareFen.Windows.MSPackage, global::QuareFen.Windows.Shortcuts.IWindowsPackageShortcuts> _singletonFuncM11D25di152;
    private global::System.Func<global::QuareFen.Windows.MSPackage, global::QuareFen.Windows.Appx.IDesktopShortcutPackageInfo> _singletonFuncM11D25di150;
    private global::System.Func<global::QuareFen.Windows.MSPackage, global::QuareFen.Windows.Appx.IRegistryPackageInfo> _singletonFuncM11D25di149;
    private global::QuareFen.Windows.Appx.PackageDesktopShortcutsRegistry _singletonPackageDesktopShortcutsRegistryM11D25di151;
    private global::QuareFen.Windows.Shortcuts.ShortcutDefinitionsProvider _singletonShortcutDefinitionsProviderM11D25di154;
    private global::QuareFen.Windows.Shortcuts.ShortcutPathProvider _singletonShortcutPathProviderM11D25di155;
    private global::QuareFen.Windows.Shortcuts.ShortcutFileInfoProvider _singletonShortcutFileInfoProviderM11D25di156;
    private global::QuareFen.Windows.Shortcuts.WindowsShortcutRegistryService _singletonWindowsShortcutRegistryServiceM11D25di157;
    private global::System.Func<global::QuareFen.Windows.Shortcuts.WindowsShortcutDefinition, global::System.Collections.Generic.IReadOnlyList<global::QuareFen.Windows.Shortcuts.ShortcutFileInfo>, global::System.Collections.Generic.IReadOnlyList<global::QuareFen.Windows.Shortcuts.ShortcutFileInfo>, global::QuareFen.Windows.Appx.IRegistryPackageInfo, global::QuareFen.Windows.Appx.IDesktopShortcutPackageInfo, global::QuareFen.Windows.Shortcuts.IWindowsShortcut> _singletonFuncM11D25di153;
    private global::QuareFen.Windows.WindowsVersionDetector _singletonWindowsVersionDetectorM11D25di159;
    private global::QuareFen.Windows.Shortcuts.ShortcutFileService _singletonShortcutFileServiceM11D25di158;
    private global::QuareFen.Services.Analytics.ServiceHostAnalytics _singletonServiceHostAnalyticsM11D25di140;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di63;
    private global::QuareFen.GA4Analytics.BlockingEventSender _singletonBlockingEventSenderM11D25di142;
    private global::QuareFen.Configuration.Installer.InstallDataAnalyticsConfigurationProvider _singletonInstallDataAnalyticsConfigurationProviderM11D25di143;
    private global::QuareFen.Services.Analytics.ServiceHostAnalyticsSettings _singletonServiceHostAnalyticsSettingsM11D25di222;
    private global::QuareFen.EnvironmentContext _singletonEnvironmentContextM11D25di75;
    private global::QuareFen.TagManagerDownloader.Service.TagManagerDownloadTask _singletonTagManagerDownloadTaskM11D25di192;
    private global::OfficeSuite.TagManager.MsTagManager.Fetch.DownloaderConfiguration _singletonDownloaderConfigurationM11D25di190;
    private global::QuareFen.TagManagerDownloader.Service.TagManagerSettingsStorage _singletonTagManagerSettingsStorageM11D25di187;
    private global::OfficeSuite.TagManager.MsTagManager.Serialization.TagManagerSystemTextJsonLoader _singletonTagManagerSystemTextJsonLoaderM11D25di188;
    private global::QuareFen.TagManagerDownloader.Service.ServiceTagManagerLogger _singletonServiceTagManagerLoggerM11D25di186;
    private global::QuareFen.TagManagerDownloader.Service.TagManagerAppConfigurationProvider _singletonTagManagerAppConfigurationProviderM11D25di189;
    private global::OfficeSuite.Settings.SharedSettingsRepository _singletonSharedSettingsRepositoryM11D25di53;
    private global::QuareFen.Windows.Packages.IResourcePackagesService _singletonIResourcePackagesServiceM11D25di198;
    private global::QuareFen.Services.SessionManagement.ServiceHostSessionEndTracker _singletonServiceHostSessionEndTrackerM11D25di210;
    private global::QuareFen.Windows.ApplicationRestart.LocalSettingsApplicationRestartRegister _singletonLocalSettingsApplicationRestartRegisterM11D25di212;
    private global::QuareFen.Windows.Packages.AppInstallerResourcePackagesProvider _singletonAppInstallerResourcePackagesProviderM11D25di196;
    private global::QuareFen.Windows.AppUriProvider _singletonAppUriProviderM11D25di199;
    private global::QuareFen.Windows.UpdatePublisherService _singletonUpdatePublisherServiceM11D25di200;
    private global::QuareFen.Windows.Packages.AppxBundleManifestReader _singletonAppxBundleManifestReaderM11D25di195;
    private global::QuareFen.Windows.PrimaryTileService _singletonPrimaryTileServiceM11D25di209;
    private global::QuareFen.TagManagerDownloader.Service.DockedModulesRolloutRecorder _singletonDockedModulesRolloutRecorderM11D25di225;
    private global::QuareFen.TagManagerDownloader.Service.DockedModulesRolloutConfiguration _singletonDockedModulesRolloutConfigurationM11D25di224;
    private global::QuareFen.MSConnect.DeviceIdentification.DeviceIdService _singletonDeviceIdServiceM11D25di240;
    private global::QuareFen.Windows.Registries.ProductRegistries _singletonProductRegistriesM11D25di242;
    private global::MSAppNS.Partners.IPartnerProvider _singletonIPartnerProviderM11D25di243;
    private global::MSAppNS.Installations.ISingleAppChecker _singletonISingleAppCheckerM11D25di244;
    private global::QuareFen.Windows.DeviceIdentification.DeviceIdProvider _singletonDeviceIdProviderM11D25di239;
    private global::QuareFen.Services.MicroServices.MicrosoftOfficeAddinDeploymentOptions _singletonMicrosoftOfficeAddinDeploymentOptionsM11D25di230;
    private global::QuareFen.Services.ServiceHostWindowsMessageLoop _singletonServiceHostWindowsMessageLoopM11D25di84;
    private global::QuareFen.Windows.Packages.PackageUninstallWindowsMessageHandler _singletonPackageUninstallWindowsMessageHandlerM11D25di136;
    private global::QuareFen.Services.SessionManagement.ServiceHostSessionEndTracker _singletonServiceHostSessionEndTrackerM11D25di211;
    private global::QuareFen.Windows.Packages.PackageCatalogPackageUninstallDetector _singletonPackageCatalogPackageUninstallDetectorM11D25di132;
    private global::QuareFen.Windows.Appx.IRegistryPackageInfo _singletonIRegistryPackageInfoM11D25di130;
    private global::QuareFen.Windows.Shortcuts.PackageUninstallShortcutCleaner _singletonPackageUninstallShortcutCleanerM11D25di137;
    private global::QuareFen.Windows.Packages.IPackageUninstallConsumer _singletonIPackageUninstallConsumerM11D25di245;
    private global::QuareFen.Services.Analytics.UninstallAnalyticsEventSender _singletonUninstallAnalyticsEventSenderM11D25di139;
    private global::QuareFen.Core.Contracts.Interfaces.ILogger _singletonILoggerM11D25di62;
    private global::QuareFen.Windows.Shortcuts.ShortcutFileEraser _singletonShortcutFileEraserM11D25di133;
    private global::QuareFen.Windows.Shortcuts.PackageShortcutDiscovery _singletonPackageShortcutDiscoveryM11D25di134;
    private global::QuareFen.Windows.Shortcuts.TaskbarPinUnpinner _singletonTaskbarPinUnpinnerM11D25di135;
    private global::QuareFen.Windows.Appx.IDesktopShortcutPackageInfo _singletonIDesktopShortcutPackageInfoM11D25di131;
      
    private static readonly int _bucketSizeM11D25di;
    private static readonly global::Pure.DI.Pair<global::System.Type, global::Pure.DI.IResolver<Composition, object>>[] _bucketsM11D25di;
    private const string CannotResolveMessageM11D25di = "Cannot resolve composition root ";
    private const string OfTypeMessageM11D25di = "of type ";
  }
}
