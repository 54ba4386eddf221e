/*
 * Starts the BLE service when this broadcast arrives, provided a security token is stored and the
 * service is not already running. A short toast tells the user.
 */
using System;
using Android.App;
using Android.Content;
using Android.Preferences;

namespace quabeRa.Helper
{
    [BroadcastReceiver(Exported = false)]
    public class StartBleServiceReceiver : BroadcastReceiver
    {
        public const int RequestCode = 3008; //Any Unique Code
        public const string Action = "com.galdarix.StartBleServiceReceiver";
        /// <summary>
        /// Static, so every receiver instance shares it. The lock keeps two broadcasts in this
        /// process from both seeing the service stopped and both starting it.
        /// </summary>
        private static readonly object _lockObject = new object();
        /// <summary>
        /// The storage group of the security token.
        /// </summary>
        const string userStorage = alraVo.Common.StorageConstants.MkMobileStorage;

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                lock (_lockObject)
                {
                    PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);
                    string token = PerpetualEngine.Storage.SimpleStorage.EditGroup(userStorage).Get<string>("SecurityToken");

                    // A missing or empty token ends the call without starting anything.
                    if (string.IsNullOrEmpty(token))
                        return;

                    var adapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
                    if (!DroidUtilities.IsBleServiceRunning(context))
                    {
                        // The toast text is looked up through EnterpriseHelper for the current
                        // enterprise.
                        Android.Widget.Toast.MakeText(context, EnterpriseHelper.GetTextForCurrentEnterprise(context, "Starting GaldarixPresence Service"), Android.Widget.ToastLength.Short).Show();
                        DroidUtilities.StartBLEService();

                    }
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("DroidBleService", "Exception: StartBleService" + ex.Message);
            }
        }

    }
}
