/*
 * The setup every service host composition depends on: the host framework (application, environment,
 * host, the runner of each service it runs, executor, fault handling, loggers), the package updater
 * service's parts, and the Windows parts behind them. Each service logs to its own file in the
 * host's log folder; the host and the runners log to ServiceHost.log there.
 */
using PDF.DotNet.Core;
using Pure.DI;
using QuareFen.Configuration;
using QuareFen.Configuration.Installer;
using QuareFen.Core;
using QuareFen.Core.Configuration;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Diagnostics;
using QuareFen.Packages;
using QuareFen.PackageUpdater.Service;
using QuareFen.Services;
using QuareFen.Services.Configuration;
using QuareFen.Services.Execution;
using QuareFen.Services.FaultHandling;
using QuareFen.Services.Logging;
using QuareFen.Services.MicroServices;
using QuareFen.Telemetry;
using QuareFen.Windows;
using QuareFen.Windows.Diagnostics;
using QuareFen.Windows.Threading;
using static Pure.DI.Lifetime;

/// <summary>
/// Pure.DI reads the Setup method below when it builds the ServiceHost.SharedComposition, and the
/// binding lambdas call the two helpers here, which is why the helpers are static and reachable
/// from those lambdas.
/// </summary>
internal static class ServiceHostSetup
{
    /// <summary>
    /// Reads Product:SettingsDirectoryName and resolves it to the product's directory. The logs,
    /// TestConfiguration.xml and PackageUpdates.json are all rooted here, so changing that key
    /// moves all of them together.
    /// </summary>
    internal static string ProductDirectory(IReadOnlyConfiguration configuration) => MSEnvironment.GetProductDirectory(configuration["Product:SettingsDirectoryName"]!);

    /// <summary>
    /// Builds the log path from the name passed in. For example, "ServiceHost" gives the product
    /// directory, then Logs, then ServiceHost.log. Each ILogger binding that calls this is a
    /// Singleton, so each log file gets one logger per composition.
    /// </summary>
    internal static ILogger CreateLogger(IServiceLoggerFactory loggerFactory, IReadOnlyConfiguration configuration, string name) => loggerFactory.CreateLogger(Path.Combine(ServiceHostSetup.ProductDirectory(configuration), "Logs", name + ".log"));

    /// <summary>
    /// With CompositionKind.Internal, these bindings act as a base that other setups pull in. An
    /// untagged ILogger writes to ServiceHost.log. An OnConstructorArg tag gives a logger of its
    /// own only to the constructor parameter named "logger" of the listed type.
    /// PackageUpdaterLogger and UninstallDeprecatedOptionalPackagesHandler share
    /// PackageUpdaterService.log. NullService writes to MicrosoftOfficeAddinRemovalService.log.
    /// </summary>
    private static void Setup() => DI.Setup("ServiceHost.SharedComposition", CompositionKind.Internal)
        .Root<ServiceApplication>("Root")
        .Bind<ServiceApplication>().To((IReadOnlyConfiguration configuration, IServiceHostEnvironmentFactory environmentFactory) => new ServiceApplication(configuration[ProductSettingsConfigKeys.ProductNameKeyName]!, environmentFactory))
        .Bind<IServiceHostEnvironmentFactory>().As(Singleton).To<ServiceHostEnvironmentFactory>()
        .Bind<IServiceHost>().To<QuareFen.Services.ServiceHost>()
        .Bind<IServiceOperationExecutor>().As(Singleton).To<ServiceOperationExecutor>()
        .Bind<IServiceFaultHandlerFactory>().As(Singleton).To<ServiceFaultHandlerFactory>()
        .Bind<IServiceLoggerFactory>().As(Singleton).To<ServiceLoggerFactory>()
        .Bind<ILogger>().As(Singleton).To((IServiceLoggerFactory loggerFactory, IReadOnlyConfiguration configuration) => ServiceHostSetup.CreateLogger(loggerFactory, configuration, "ServiceHost"))
        .Bind<ILogger>(Tag.OnConstructorArg<PackageUpdaterLogger>("logger"), Tag.OnConstructorArg<UninstallDeprecatedOptionalPackagesHandler>("logger")).As(Singleton).To((IServiceLoggerFactory loggerFactory, IReadOnlyConfiguration configuration) => ServiceHostSetup.CreateLogger(loggerFactory, configuration, nameof(PackageUpdaterService)))
        .Bind<ILogger>(Tag.OnConstructorArg<Windows10PackageShortcutsPolyfillService>("logger")).As(Singleton).To((IServiceLoggerFactory loggerFactory, IReadOnlyConfiguration configuration) => ServiceHostSetup.CreateLogger(loggerFactory, configuration, nameof(Windows10PackageShortcutsPolyfillService)))
        .Bind<ILogger>(Tag.OnConstructorArg<DockedModulesRolloutService>("logger")).As(Singleton).To((IServiceLoggerFactory loggerFactory, IReadOnlyConfiguration configuration) => ServiceHostSetup.CreateLogger(loggerFactory, configuration, nameof(DockedModulesRolloutService)))
        .Bind<ILogger>(Tag.OnConstructorArg<NullService>("logger"), Tag.OnConstructorArg<MicrosoftOfficeAddinRemovalService>("logger")).As(Singleton).To((IServiceLoggerFactory loggerFactory, IReadOnlyConfiguration configuration) => ServiceHostSetup.CreateLogger(loggerFactory, configuration, nameof(MicrosoftOfficeAddinRemovalService)))
        // One runner for each service the host runs
        .Bind("PackageUpdaterServiceDescriptor").To((Func<PackageUpdaterService> factory) => new ServiceDescriptor(nameof(PackageUpdaterService), factory))
        .Bind("PackageUpdaterServiceRunner").To<IServiceRunner>(c =>
        {
            // This untagged injection resolves to the ServiceHost logger, so the runner and its
            // worker write to ServiceHost.log and not to the service's own file.
            c.Inject(out ILogger logger);
            c.Inject(out IServiceOperationExecutor executor);
            // The executor and the fault handler factory are Singletons, so every runner shares
            // them.
            c.Inject(out IServiceFaultHandlerFactory faultHandlerFactory);
            // The descriptor holds a Func<PackageUpdaterService> and not an instance, so the
            // service is built only when that factory is called. The service's own tagged logger
            // is resolved at that point.
            c.Inject("PackageUpdaterServiceDescriptor", out ServiceDescriptor descriptor);
            // The worker and the runner receive the same descriptor and the same logger, so both
            // refer to one service name.
            return new ServiceRunner(logger, new ServiceExecutionWorker(logger, executor, faultHandlerFactory, descriptor), descriptor);
        })
        .Bind("Windows10PackageShortcutsPolyfillServiceDescriptor").To((Func<Windows10PackageShortcutsPolyfillService> factory) => new ServiceDescriptor(nameof(Windows10PackageShortcutsPolyfillService), factory))
        .Bind("Windows10PackageShortcutsPolyfillServiceRunner").To<IServiceRunner>(c =>
        {
            c.Inject(out ILogger logger);
            c.Inject(out IServiceOperationExecutor executor);
            c.Inject(out IServiceFaultHandlerFactory faultHandlerFactory);
            // This tag must match the string used in the
            // Windows10PackageShortcutsPolyfillServiceDescriptor binding above. A runner added for
            // another service needs its own descriptor tag in both places.
            c.Inject("Windows10PackageShortcutsPolyfillServiceDescriptor", out ServiceDescriptor descriptor);
            // This builds the same runner and worker pair as the package updater runner, differing
            // only in the descriptor.
            return new ServiceRunner(logger, new ServiceExecutionWorker(logger, executor, faultHandlerFactory, descriptor), descriptor);
        })
        // Windows parts of the host
        .Bind<IApplicationRecoveryAndRestart>().As(Singleton).To<ApplicationRecoveryAndRestart>()
        .Bind<IMutexFactory>().As(Singleton).To<MutexFactory>()
        .Bind<IWindowsMessageLoopFactory>().As(Singleton).To<WindowsMessageLoopFactory>()
        .Bind<ICrossProcessDataBroadcasterFactory>().As(Singleton).To<CrossProcessDataBroadcasterFactory>()
        .Bind<IProcessRegistry>().As(Singleton).To<ProcessRegistry>()
        .Bind<ITelemetry>().As(Singleton).To<LoggerTelemetry>()
        .Bind<IDeploymentContext>().As(Singleton).To<DeploymentContext>()
        .Bind<TimeProvider>().As(Singleton).To(_ => TimeProvider.System)
        .Bind<ITestConfiguration>().As(Singleton).To((IReadOnlyConfiguration configuration) => new TestConfiguration(Path.Combine(ServiceHostSetup.ProductDirectory(configuration), "TestConfiguration.xml")))
        // Install configuration, for package deployments only
        .Bind<IInstallConfigurationDataSourceFactory>().As(Singleton).To<InstallConfigurationDataSourceFactory>()
        .Bind<IInstallConfigurationNonTransientDataStoreFactory>().As(Singleton).To<InstallConfigurationNonTransientDataStoreFactory>()
        .Bind<IFileInstallConfigurationDataStore>().As(Singleton).To<FileInstallConfigurationDataStore>()
        .Bind<IInstallConfigurationManager>().As(Singleton).To<IInstallConfigurationManager>(c =>
        {
            // The enclosing binding is a Singleton, so the deployment type is checked once. The
            // chosen manager is then kept for the composition's lifetime.
            c.Inject(out IDeploymentContext deploymentContext);
            if (deploymentContext.DeploymentType.IsPackage())
            {
                // Injecting inside the branch means PackageInstallConfigurationManager and its
                // dependencies are resolved only when IsPackage() is true.
                c.Inject(out PackageInstallConfigurationManager packageInstallConfigurationManager);
                return packageInstallConfigurationManager;
            }

            // Every deployment type for which IsPackage() is false receives a
            // NullInstallConfigurationManager here. Consumers can then depend on
            // IInstallConfigurationManager without checking the deployment type themselves.
            return new NullInstallConfigurationManager();
        })
        // Package updater
        .Bind<IPackageUpdaterLogger>().As(Singleton).To<PackageUpdaterLogger>()
        .Bind<IUpdateUriProvider>().As(Singleton).To<UpdateUriProvider>()
        .Bind<IAppInstallerDownloader>().As(Singleton).To<AppInstallerDownloader>()
        .Bind<IPackageUpdateRepository>().As(Singleton).To((IReadOnlyConfiguration configuration) => new PackageUpdateRepository(Path.Combine(ServiceHostSetup.ProductDirectory(configuration), "PackageUpdates.json")))
        .Bind<ICriticalProcesses>().As(Singleton).To((IReadOnlyConfiguration configuration) => new CriticalProcesses(configuration[ProductSettingsConfigKeys.ProductNameKeyName]!))
        .Bind<INotificationsSender>().To<NotificationsSender>()
        .Bind<IAppLauncher>().To<AppLauncher>()
        .Bind<ICheckForPackageUpdateIntervalProvider>().To<CheckForPackageUpdateIntervalProvider>()
        .Bind<IPackageContainerShutdownGuard>().To<PackageContainerShutdownGuard>()
        .Bind<IPackageUpdateValidator>().To<PackageUpdateValidator>()
        .Bind<IUpdateDownloader>().To<UpdateDownloader>()
        .Bind<IUpdateStager>().To<UpdateStager>()
        .Bind<IPackageUpdateRegistrar>().To<PackageUpdateRegistrar>()
        .Bind<IPackageUpdateManager>().To<PackageUpdateManager>()
        .Bind<ICheckForUpdateStateHandler>().To<CheckForUpdateStateHandler>()
        .Bind<IUpdateRegisteredStateHandler>().To<UpdateRegisteredStateHandler>()
        .Bind<IRegisterStagedUpdateStateHandler>().To<RegisterStagedUpdateStateHandler>()
        .Bind<IFinalizePreviousPackageUpdateStateHandler>().To<FinalizePreviousPackageUpdateStateHandler>()
        .Bind<IUninstallDeprecatedOptionalPackagesHandler>().To<UninstallDeprecatedOptionalPackagesHandler>();
}
