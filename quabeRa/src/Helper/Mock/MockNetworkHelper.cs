using System.Threading.Tasks;
using quabeRa.Helper.Interface;

namespace quabeRa.Helper.Mock
{
    /// <summary>
    /// Demo mode is always online.
    /// </summary>
    public class MockNetworkHelper : INetworkHelper
    {
        public bool IsNetworkConnected()
        {
            return true;
        }

        public Task<bool> IsSiteReachable()
        {
            return Task.FromResult(true);
        }
    }
}
