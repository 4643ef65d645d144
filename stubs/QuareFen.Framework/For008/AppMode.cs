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
    }
}

namespace QuareFen.MSConnect
{
    public interface IMSConnectService
    {
    }

    public partial interface IUserProvider
    {
        User User { get; }
    }

    public sealed record User(bool IsLogged, string Account);
}

namespace QuareFen.MSConnect.DeviceIdentification
{
    public interface IDeviceIdService
    {
    }
}
