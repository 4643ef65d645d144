/*
 * Stand-in for the maker's application-mode and connection contracts (MSAppNS.AppMode,
 * QuareFen.MSConnect): the members the PDF parts call.
 */
namespace MSAppNS.AppMode
{
    public partial interface IApplicationMode
    {
        /// <summary>
        /// True for a user of the free edition who has never bought.
        /// </summary>
        bool IsNonConvertingUser();

        event EventHandler<ApplicationModeChangedEventArgs> ModeChanged;

        bool IsPremium { get; }

        bool IsFree { get; }

        bool IsUltimate { get; }

        bool InTrial { get; }

        bool IsPdfConvertSupported { get; }

        bool IsEditFormsPdfSupported { get; }

        bool IsTrialWithoutCardExpiredSubscription { get; }

        OfficeSuite.MSConnect.Data.Purchase Purchase { get; }
    }
}

namespace QuareFen.MSConnect
{
    public interface IMSConnectService
    {
        event EventHandler PurchaseRefreshed;

        User User { get; }

        Services.MSConnectApi Api { get; }
    }

    public partial interface IUserProvider
    {
        User User { get; }
    }

    public sealed record User(bool IsLogged, string Account, string Token = null, string CurrentAlias = null);
}

namespace QuareFen.MSConnect.DeviceIdentification
{
    public interface IDeviceIdService
    {
    }
}
