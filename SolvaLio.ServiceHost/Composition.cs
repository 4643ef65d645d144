/*
 * Builds the dependency graph of the SolvaLio service host with Pure.DI, layered on the bindings
 * of the shared service-host composition. Many bindings read IDeploymentContext and choose an
 * implementation or constant by deployment type, for example the registry pair, MS Connect app
 * info, registries, partner provider, single-app checker and Office add-in removal. Background
 * services are wired as a chain: a tagged ServiceDescriptor holds a service factory, a tagged
 * ServiceExecutionWorker wraps that descriptor, and an IServiceRunner receives both the worker and
 * the same descriptor through their tags. Singleton bindings run their factory lambda once, so a
 * deployment-type choice made there is fixed for the life of the composition.
 */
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
    /// <summary>
    /// Pure.DI reads this fluent chain to generate the composition, and DependsOn brings in the
    /// bindings of "ServiceHost.SharedComposition". The three startup-step bindings are untagged,
    /// tag 1 and tag 2, and each returns a delegate that hands back a single step instance injected
    /// once when that delegate is built. The docked-modules runner is bound under tag 10 and the
    /// Office add-in runner under a string tag; both reach their worker and descriptor only by tag,
    /// so renaming one tag string means renaming every Inject that names it.
    /// </summary>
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
        .Bind<Func<IStartupStep>>().To<Func<IStartupStep>>(c => { c.Inject(out QuareFen.Services.StartupSteps.CreateConfigurationData step); return () => step; })
        .Bind<Func<IStartupStep>>(1).To<Func<IStartupStep>>(c => { c.Inject(out QuareFen.Services.StartupSteps.RaiseInitializationCompletedEvent step); return () => step; })
        .Bind<Func<IStartupStep>>(2).To<Func<IStartupStep>>(c => { c.Inject(out QuareFen.Services.StartupSteps.RaiseMsixMigrationFinishedEvent step); return () => step; })
        // Product-specific registry pair and analytics identity
        .Bind<ProductRegistryPair>().As(Lifetime.Singleton)
        .To(c => { c.Inject(out IDeploymentContext deploymentContext); return deploymentContext.DeploymentType == DeploymentType.MicrosoftStore
            ? WindowsRegistryConstants.GalleTraPairMicrosoftStore
            : WindowsRegistryConstants.GalleTraPair; })
        .Bind<DefaultAnalyticsConfiguration>().As(Lifetime.Singleton)
        .To(_ => DefaultAnalyticsConfigurations.SolvaLio)
        .Bind<ServiceHostAnalyticsSettings>().As(Lifetime.Singleton).To(c => { c.Inject(out MsConnectAppInfo appInfo); return new ServiceHostAnalyticsSettings(appInfo.AppId); })
        // App identity of the package
        .Bind<IAppInfoProvider>().As(Lifetime.Singleton).To<AppInfoProvider>()
        // Docked-modules rollout
        .Bind<DockedModulesRolloutConfiguration>().As(Lifetime.Singleton).To(_ => new DockedModulesRolloutConfiguration("Software\\QuareFen\\GalleTra", "tabsModeNewUsers", "tabsModeExistingUsers", [15, 3]))
        .Bind<DockedModulesRolloutRecorder>().As(Lifetime.Singleton).To<DockedModulesRolloutRecorder>()
        .Bind<DockedModulesRolloutService>().To<DockedModulesRolloutService>()
        .Bind("DockedModulesRolloutServiceDescriptor").To<ServiceDescriptor>(c => { c.Inject(out Func<DockedModulesRolloutService> factory); return new ServiceDescriptor(nameof(DockedModulesRolloutService), factory); })
        .Bind("DockedModulesRolloutServiceExecutionWorker").To<IServiceExecutionWorker>(c => { c.Inject(out ILogger logger); c.Inject(out IServiceOperationExecutor executor); c.Inject(out IServiceFaultHandlerFactory faultHandlerFactory); c.Inject("DockedModulesRolloutServiceDescriptor", out ServiceDescriptor descriptor); return new ServiceExecutionWorker(logger, executor, faultHandlerFactory, descriptor); })
        .Bind(10).To<IServiceRunner>(c => { c.Inject(out ILogger logger); c.Inject("DockedModulesRolloutServiceExecutionWorker", out IServiceExecutionWorker worker); c.Inject("DockedModulesRolloutServiceDescriptor", out ServiceDescriptor descriptor); return new ServiceRunner(logger, worker, descriptor); })
        // Microsoft Office add-in removal
        .Bind<MicrosoftOfficeAddinDeploymentOptions>().As(Lifetime.Singleton).To(_ => new MicrosoftOfficeAddinDeploymentOptions(
            "GalleTra.OfficeAddinManager.exe",
            "GalleTraOfficeAddinBootstrap",
            "Software\\QuareFen\\GalleTraOfficeAddin",
            new[] { "QuareFen.GalleTra", "QuareFen.SolvaLioTest", "QuareFen.GalleTra", "QuareFen.GalleTra" },
            null))
        .Bind<MicrosoftOfficeAddinRemovalService>().To<MicrosoftOfficeAddinRemovalService>()
        .Bind("MicrosoftOfficeAddinRemovalServiceDescriptor").To<ServiceDescriptor>(c => { c.Inject(out IDeploymentContext deploymentContext); c.Inject(out Func<MicrosoftOfficeAddinRemovalService> removalService); c.Inject(out Func<NullService> nullService); return new ServiceDescriptor(nameof(MicrosoftOfficeAddinRemovalService), deploymentContext.DeploymentType
            == DeploymentType.Msix
            ? (Func<IService>)removalService
            : nullService); })
        .Bind("MicrosoftOfficeAddinRemovalServiceExecutionWorker").To<IServiceExecutionWorker>(c => { c.Inject(out ILogger logger); c.Inject(out IServiceOperationExecutor executor); c.Inject(out IServiceFaultHandlerFactory faultHandlerFactory); c.Inject("MicrosoftOfficeAddinRemovalServiceDescriptor", out ServiceDescriptor descriptor); return new ServiceExecutionWorker(logger, executor, faultHandlerFactory, descriptor); })
        .Bind("MicrosoftOfficeAddinRemovalServiceRunner").To<IServiceRunner>(c => { c.Inject(out ILogger logger); c.Inject("MicrosoftOfficeAddinRemovalServiceExecutionWorker", out IServiceExecutionWorker worker); c.Inject("MicrosoftOfficeAddinRemovalServiceDescriptor", out ServiceDescriptor descriptor); return new ServiceRunner(logger, worker, descriptor); })
        // Tag manager
        .Bind<QuareFen.Core.Contracts.Owned<OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy>>()
        .To(c => { c.Inject(out TagManagerProxyFactory factory); c.Inject(out IReadOnlyConfiguration configuration); return Ownership.Transfer<OfficeSuite.TagManager.MsTagManager.Types.ITagManagerProxy>(factory.Create(MSEnvironment.GetProductDirectory(configuration["Product:SettingsDirectoryName"]))); })
        .Bind<TagManagerProxyFactory>().To<TagManagerProxyFactory>()
        // Display language
        .Bind<IFourLetterLanguageProvider>().To<DisplayLanguageProvider>(c => { c.Inject(out ISharedSettingsRepository settings); return new DisplayLanguageProvider(settings.Read<IUILanguageDetails>(DataLoadingMode.Immediately).LangCode); })
        // MS Connect app info and device identification
        .Bind<MsConnectAppInfo>().As(Lifetime.Singleton).To(c => { c.Inject(out IDeploymentContext deploymentContext); return GalleTraDeployment.ChooseMsConnectAppInfo(deploymentContext.DeploymentType); })
        .Bind<IDeviceIdProvider>().As(Lifetime.Singleton).To<DeviceIdProvider>()
        .Bind<IDeviceIdService>().As(Lifetime.Singleton).To<DeviceIdService>()
        .Bind<string>(Tag.OnConstructorArg<DeviceIdService>("appId")).To(c => { c.Inject(out MsConnectAppInfo appInfo); return appInfo.AppId; })
        // Product registries
        .Bind<IQuarefenRegistries>().As(Lifetime.Singleton).To(c => { c.Inject(out IDeploymentContext deploymentContext); return GalleTraDeployment.CreateRegistries(deploymentContext.DeploymentType); })
        // Partner provider
        .Bind<MSAppNS.Partners.IPartnerProvider>().As(Lifetime.Singleton).To<MSAppNS.Partners.IPartnerProvider>(c =>
        {
            // Partner provider is a singleton, so this deployment-type check runs only once and
            // its result is reused.
            c.Inject(out IDeploymentContext deploymentContext);
            // The deployment type alone decides the branch: types that read the partner from the
            // registry get the registry-backed provider, and every other type gets a provider that
            // does nothing.
            if (GalleTraDeployment.ReadsPartnerFromRegistry(deploymentContext.DeploymentType))
            {
                // The registry provider is injected inside the branch, so it is requested only for
                // deployment types that read the registry.
                c.Inject(out MSAppNS.Partners.PartnerRegistryProvider registryProvider);
                return registryProvider;
            }

            // The fallback is created with new rather than through the container, so it takes no
            // injected dependencies.
            return new MSAppNS.Partners.NullUwpPartnerProvider();
        })
        // Single-app installation checker
        .Bind<MSAppNS.Installations.ISingleAppChecker>().As(Lifetime.Singleton).To<MSAppNS.Installations.ISingleAppChecker>(c =>
        {
            // Like the partner provider above, this singleton decides its implementation once from
            // the deployment type.
            c.Inject(out IDeploymentContext deploymentContext);
            // Only deployment types for which ChecksSideloadingSingleApp returns true get a real
            // single-app check.
            if (GalleTraDeployment.ChecksSideloadingSingleApp(deploymentContext.DeploymentType))
            {
                // The sideloading checker is injected only on this path, so other deployment types
                // never construct it.
                c.Inject(out MSAppNS.Installations.DraraTorSideloadingSingleAppChecker checker);
                return checker;
            }

            // For every other deployment type, a plain NullSingleAppChecker instance is returned
            // and no single-app check is made.
            return new MSAppNS.Installations.NullSingleAppChecker();
        })
        // Uninstall analytics, for package deployments only
        .Bind<IPackageUninstallConsumer>("UninstallAnalyticsPackageUninstallConsumer").As(Lifetime.Singleton).To<IPackageUninstallConsumer>(c =>
        {
            // Package deployments, as judged by IsPackage(), send uninstall analytics. Any other
            // deployment type gets a consumer that does nothing, so resolving this tag never
            // fails. The result is a singleton, so the deployment type is checked only on first
            // resolution.
            c.Inject(out IDeploymentContext deploymentContext);
            // IsPackage() is used here instead of the GalleTraDeployment helpers that the bindings
            // above use.
            if (deploymentContext.DeploymentType.IsPackage())
            {
                // The event sender itself implements IPackageUninstallConsumer and is returned
                // directly as the consumer.
                c.Inject(out UninstallAnalyticsEventSender sender);
                return sender;
            }

            // Unlike the fallbacks above, the no-op consumer is resolved through the container
            // rather than created with new.
            c.Inject(out NullPackageUninstallConsumer consumer);
            return consumer;
        })
        ;
}
