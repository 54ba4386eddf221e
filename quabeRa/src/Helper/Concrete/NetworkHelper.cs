namespace quabeRa.Helper.Concrete
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content;
    using Android.Net;
    using quabeRa.Helper.Interface;
    using quabeRa.Model;

    public class NetworkHelper : INetworkHelper
    {
        /// <summary>
        /// Address of the service the app talks to; the service client sends its requests under it.
        /// </summary>
        private const string ServiceAddress = "https://ble.example/BleService/API/";

        /// <summary>
        /// Seconds the reachability check waits for the service to answer.
        /// </summary>
        private const int ReachableTimeoutSeconds = 5;

        /// <summary>
        /// True when the phone has a Wi-Fi or cellular network.
        /// </summary>
        public bool IsNetworkConnected()
        {
            try
            {
                var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
                var capabilities = connectivityManager?.GetNetworkCapabilities(connectivityManager.ActiveNetwork);
                return capabilities != null && (capabilities.HasTransport(TransportType.Wifi) || capabilities.HasTransport(TransportType.Cellular));
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(IsNetworkConnected), ex.Message, LogType.Exception);
                return false;
            }
        }

        /// <summary>
        /// True when the service answers at all (any HTTP status) within a few seconds, through the
        /// same client the service calls use. The Dev environment skips the check.
        /// </summary>
        public async Task<bool> IsSiteReachable()
        {
            if (CurrentEnvironment.GetCurrentEnvironment() == EnvironmentType.Dev)
            {
                return true;
            }
            try
            {
                using (var client = alraVo.Common.Utilities.HttpClientValue(alraVo.Common.Constants.isSysdevLocal))
                using (var request = new HttpRequestMessage(HttpMethod.Head, ServiceAddress))
                {
                    client.Timeout = TimeSpan.FromSeconds(ReachableTimeoutSeconds);
                    using (await client.SendAsync(request).ConfigureAwait(false))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(IsSiteReachable), ex.Message, LogType.Info);
                return false;
            }
        }
    }
}
