/*
 * Contract for a synchronous connectivity check and an asynchronous site-reachability check.
 */
using System.Threading.Tasks;

namespace quabeRa.Helper.Interface
{
    public interface INetworkHelper
    {
        bool IsNetworkConnected();
        Task<bool> IsSiteReachable();
    }
}
