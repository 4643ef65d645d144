/*
 * The product's decisions that depend on how it was deployed: which MS Connect identity it uses,
 * which registry pair holds its settings, whether its partner is read from the registry (the Store
 * build has no installer that writes one), and whether a sideloaded install checks that it is the
 * only app of the family.
 */
using QuareFen.Constants;
using QuareFen.Constants.AppInfo;
using QuareFen.Windows;
using QuareFen.Windows.Registries;

namespace SolvaLio.ServiceHost;

internal static class GalleTraDeployment
{
    public static MsConnectAppInfo ChooseMsConnectAppInfo(DeploymentType deploymentType)
    {
        return deploymentType == DeploymentType.MicrosoftStore ? MsConnectAppInfos.GalleTraMicrosoftStore : MsConnectAppInfos.GalleTra;
    }

    public static IQuarefenRegistries CreateRegistries(DeploymentType deploymentType)
    {
        return new QuarefenRegistries(deploymentType == DeploymentType.MicrosoftStore ? WindowsRegistryConstants.GalleTraPairMicrosoftStore : WindowsRegistryConstants.GalleTraPair);
    }

    public static bool ReadsPartnerFromRegistry(DeploymentType deploymentType)
    {
        return deploymentType != DeploymentType.MicrosoftStore;
    }

    public static bool ChecksSideloadingSingleApp(DeploymentType deploymentType)
    {
        return deploymentType == DeploymentType.Sideloading;
    }
}
