using System;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Constants;
using QuareFen.Constants.AppInfo;
using QuareFen.Constants.Analytics;
using QuareFen.Core.Configuration;
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.DeviceIdentification;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect.DeviceIdentification;
using QuareFen.PackageUpdater.Service;
using QuareFen.Platform;
using QuareFen.Services;
using QuareFen.Services.Analytics;
using QuareFen.Services.Execution;
using QuareFen.Services.FaultHandling;
using QuareFen.Services.MicroServices;
using QuareFen.TagManagerDownloader.Service;
using QuareFen.Windows;
using QuareFen.Windows.BackgroundTasks;
using QuareFen.Windows.DeviceIdentification;
using QuareFen.Windows.Packages;
using QuareFen.Windows.Registries;
using QuareFen.Windows.TagManager;
using Pure.DI;
using OfficeSuite.Settings;
using PDF.DotNet.Core;

namespace SolvaLio.ServiceHost;

/// <summary>
/// The SolvaLio.ServiceHost composition root.
/// Child of the shared composition; adds the <c>PackageUpdaterService</c> service and its dependencies.
/// </summary>
partial class Composition
{
    private void Setup() => DI.Setup(nameof(Composition))
        // The shared composition
        .DependsOn("ServiceHost.SharedComposition")
        // Host-specific service
        .Bind().To<PackageUpdaterService>()
        // App-close signalling
        .Bind<IAppCloseNotifier>().As(Lifetime.Singleton).To<NullAppCloseNotifier>()
        // Configuration
        .Bind<IReadOnlyConfiguration>().As(Lifetime.Singleton).To<ServiceHostConfiguration>()
        .Bind<BackgroundTaskDefinition>("DisasterRecoveryBackgroundTaskDefinition").To<DisasterRecoveryBackgroundTaskDefinition>()
        // Startup steps
        .Bind<Func<IStartupStep>>().To<Func<IStartupStep>>(c => { var step = c.Inject<QuareFen.Services.StartupSteps.CreateConfigurationData>(); return () => step; })
        .Bind<Func<IStartupStep>>(1).To<Func<IStartupStep>>(c => { var step = c.Inject<QuareFen.Services.StartupSteps.RaiseInitializationCompletedEvent>(); return () => step; })
        .Bind<Func<IStartupStep>>(2).To<Func<IStartupStep>>(c => { var step = c.Inject<QuareFen.Services.StartupSteps.RaiseMsixMigrationFinishedEvent>(); return () => step; })
        // Product-specific registry pair and analytics identity
        .Bind<ProductRegistryPair>().As(Lifetime.Singleton)
        .To(c => c.Inject<IDeploymentContext>().DeploymentType == DeploymentType.MicrosoftStore
            ? WindowsRegistryConstants.GalleTraPairMicrosoftStore
            : WindowsRegistryConstants.GalleTraPair)
        .Bind<DefaultAnalyticsConfiguration>().As(Lifetime.Singleton)
        .To(_ => DefaultAnalyticsConfigurations.SolvaLio)
        .Bind<ServiceHostAnalyticsSettings>().As(Lifetime.Singleton).To(c => new ServiceHostAnalyticsSettings(c.Inject<MsConnectAppInfo>().AppId))
        // App identity of the package
        .Bind<IAppInfoProvider>().As(Lifetime.Singleton).To(_ => new AppInfoProvider("com.quarefen.windows.appx.galletra", "GalleTra.Package"))
        // Docked-modules rollout
        .Bind<DockedModulesRolloutConfiguration>().As(Lifetime.Singleton).To(_ => new DockedModulesRolloutConfiguration("Software\\QuareFen\\GalleTra", "tabsModeNewUsers", "tabsModeExistingUsers", [15, 3]))
        .Bind<DockedModulesRolloutRecorder>().As(Lifetime.Singleton).To<DockedModulesRolloutRecorder>()
        .Bind<DockedModulesRolloutService>().To<DockedModulesRolloutService>()
        .Bind("DockedModulesRolloutServiceDescriptor").To<ServiceDescriptor>(c => new ServiceDescriptor(nameof(DockedModulesRolloutService), c.Inject<Func<DockedModulesRolloutService>>()))
        .Bind("DockedModulesRolloutServiceExecutionWorker").To<IServiceExecutionWorker>(c => new ServiceExecutionWorker(c.Inject<ILogger>(), c.Inject<IServiceOperationExecutor>(), c.Inject<IServiceFaultHandlerFactory>(), c.Inject<ServiceDescriptor>("DockedModulesRolloutServiceDescriptor")))
        .Bind(10).To<IServiceRunner>(c => new ServiceRunner(c.Inject<ILogger>(), c.Inject<IServiceExecutionWorker>("DockedModulesRolloutServiceExecutionWorker"), c.Inject<ServiceDescriptor>("DockedModulesRolloutServiceDescriptor")))
        // Microsoft Office add-in removal
        .Bind<MicrosoftOfficeAddinDeploymentOptions>().As(Lifetime.Singleton).To(_ => new MicrosoftOfficeAddinDeploymentOptions(
            "GalleTra.OfficeAddinManager.exe",
            "GalleTraOfficeAddinBootstrap",
            "Software\\QuareFen\\GalleTraOfficeAddin",
            new[] { "QuareFen.GalleTra", "QuareFen.SolvaLioTest", "QuareFen.GalleTra", "QuareFen.GalleTra" },
            null))
        .Bind<MicrosoftOfficeAddinRemovalService>().To<MicrosoftOfficeAddinRemovalService>()
        .Bind("MicrosoftOfficeAddinRemovalServiceDescriptor").To<ServiceDescriptor>(c => new ServiceDescriptor(nameof(MicrosoftOfficeAddinRemovalService), c.Inject<IDeploymentContext>().DeploymentType
            == DeploymentType.Msix
            ? (Func<IService>)c.Inject<Func<MicrosoftOfficeAddinRemovalService>>()
            : c.Inject<Func<NullService>>()))
        .Bind("MicrosoftOfficeAddinRemovalServiceExecutionWorker").To<IServiceExecutionWorker>(c => new ServiceExecutionWorker(c.Inject<ILogger>(), c.Inject<IServiceOperationExecutor>(), c.Inject<IServiceFaultHandlerFactory>(), c.Inject<ServiceDescriptor>("MicrosoftOfficeAddinRemovalServiceDescriptor")))
        .Bind("MicrosoftOfficeAddinRemovalServiceRunner").To<IServiceRunner>(c => new ServiceRunner(c.Inject<ILogger>(), c.Inject<IServiceExecutionWorker>("MicrosoftOfficeAddinRemovalServiceExecutionWorker"), c.Inject<ServiceDescriptor>("MicrosoftOfficeAddinRemovalServiceDescriptor")))
        // Tag manager
        .Bind<QuareFen.Core.Contracts.Owned<OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy>>()
        .To(c => Ownership.Transfer<OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy>(c.Inject<TagManagerProxyFactory>().Create(MSEnvironment.GetProductDirectory(c.Inject<IReadOnlyConfiguration>()["Product:SettingsDirectoryName"]))))
        .Bind<TagManagerProxyFactory>().To<TagManagerProxyFactory>()
        // Display language
        .Bind<IFourLetterLanguageProvider>().To<DisplayLanguageProvider>(c => new DisplayLanguageProvider(c.Inject<ISharedSettingsRepository>().Read<IUILanguageDetails>(DataLoadingMode.Immediately).LangCode))
        // MS Connect app info and device identification
        .Bind<MsConnectAppInfo>().As(Lifetime.Singleton).To(c => GalleTraDeployment.ChooseMsConnectAppInfo(c.Inject<IDeploymentContext>().DeploymentType))
        .Bind<IDeviceIdProvider>().As(Lifetime.Singleton).To<DeviceIdProvider>()
        .Bind<IDeviceIdService>().As(Lifetime.Singleton).To<DeviceIdService>()
        .Bind<string>(Tag.OnConstructorArg<DeviceIdService>("appId")).To(c => c.Inject<MsConnectAppInfo>().AppId)
        // Product registries
        .Bind<IQuarefenRegistries>().As(Lifetime.Singleton).To(c => GalleTraDeployment.CreateRegistries(c.Inject<IDeploymentContext>().DeploymentType))
        // Partner provider
        .Bind<MSAppNS.Partners.IPartnerProvider>().As(Lifetime.Singleton).To<MSAppNS.Partners.IPartnerProvider>(c => GalleTraDeployment.ReadsPartnerFromRegistry(c.Inject<IDeploymentContext>().DeploymentType)
            ? c.Inject<MSAppNS.Partners.PartnerRegistryProvider>()
            : new MSAppNS.Partners.NullUwpPartnerProvider())
        // Single-app installation checker
        .Bind<MSAppNS.Installations.ISingleAppChecker>().As(Lifetime.Singleton).To<MSAppNS.Installations.ISingleAppChecker>(c => GalleTraDeployment.ChecksSideloadingSingleApp(c.Inject<IDeploymentContext>().DeploymentType)
            ? c.Inject<MSAppNS.Installations.DraraTorSideloadingSingleAppChecker>()
            : new MSAppNS.Installations.NullSingleAppChecker())
        // Uninstall analytics, for package deployments only
        .Bind<IPackageUninstallConsumer>("UninstallAnalyticsPackageUninstallConsumer").As(Lifetime.Singleton).To<IPackageUninstallConsumer>(c =>
        {
            // Package deployments, as judged by IsPackage(), send uninstall analytics. Any other
            // deployment type gets a consumer that does nothing, so resolving this tag never
            // fails. The result is a singleton, so the deployment type is checked only on first
            // resolution.
            if (c.Inject<IDeploymentContext>().DeploymentType.IsPackage())
            {
                return c.Inject<UninstallAnalyticsEventSender>();
            }

            return c.Inject<NullPackageUninstallConsumer>();
        })
        ;
}
