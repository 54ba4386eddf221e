/*
 * When it receives its broadcast, enqueues work for UpdateReaderListService, but only if the
 * active network uses cellular or Wi-Fi.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Util;

namespace quabeRa.Helper
{
    [BroadcastReceiver(Exported = false)]
    public class UpdateReaderListReceiver : BroadcastReceiver
    {
        public const int RequestCode = 300873; //Any Unique Code
        public const string Action = "com.galdarix.UpdateAuthorizedReadersService";

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
                var network = connectivityManager.ActiveNetwork;
                // With no active network, GetNetworkCapabilities returns null and nothing is
                // enqueued.
                var capabilities = connectivityManager.GetNetworkCapabilities(network);

                if (capabilities != null)
                {
                    // A network with neither transport, for example Ethernet alone, also skips the
                    // update.
                    if (capabilities.HasTransport(TransportType.Cellular) || capabilities.HasTransport(TransportType.Wifi))
                    {
                        Intent readerIntent = new Intent(Application.Context, typeof(UpdateReaderListService));
                        UpdateReaderListService.EnqueueWork(Application.Context, readerIntent);
                    }
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("UpdateReaderListReceiver -OnReceive ", $"Exception UpdateReaderListReceiver " + ex.Message, Model.LogType.Info);
                Log.Error("Exception UpdateReaderListReceiver", ex.Message);
            }
        }
    }
}
