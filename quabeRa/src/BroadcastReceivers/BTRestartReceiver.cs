/*
 * Restarts the Bluetooth radio when a "BTRestart" broadcast arrives. The work runs on a
 * thread-pool task. It first records an IsBTDisabled flag in storage and in DroidBleService, then
 * posts to the main looper a disable 500 ms later. That step disposes the shared manager and posts
 * an enable a further 500 ms later. Notification 1001 is cancelled right after the first post,
 * before the radio has been toggled.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using AndroidX.Core.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Java.Lang;
using alraVo.Common;
using Newtonsoft.Json;
using quabeRa.BleHelper;
using quabeRa.BleHelper.Util;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.BroadcastReceivers
{
    [BroadcastReceiver(Exported = false)]
    public class BTRestartReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Task.Run(() =>
            {
                try
                {
                    // A missing action and any action other than exactly "BTRestart"
                    // (case-sensitive) are ignored.
                    if (string.IsNullOrWhiteSpace(intent.Action))
                    {
                        return;
                    }
                    else if (!intent.Action.Equals("BTRestart"))
                    {
                        return;
                    }
                    SimpleStorage.SetContext(Application.Context);
                    var msgStorage = SimpleStorage.EditGroup("MkMobileStorage");
                    // Both the stored flag and the static flag are set before the disable is even
                    // scheduled.
                    msgStorage.Put<bool>("IsBTDisabled", true);
                    DroidBleService.IsBTdisabledEnabled = true;
                    new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() =>
                    {
                        try
                        {
                            DroidBluetoothManager.Instance.BluetoothAdapter.Disable();
                            // Disposing clears the cached adapter, so the Enable call below goes
                            // through the getter and gets a fresh adapter from the system service.
                            DroidBluetoothManager.Instance.Dispose();
                            // Enable runs about 1 s after the broadcast. It has its own try block,
                            // so an enable failure is logged apart from a disable failure.
                            new Handler(Looper.MainLooper).PostDelayed(() =>
                            {
                                try
                                {
                                    DroidBluetoothManager.Instance.BluetoothAdapter.Enable();
                                }
                                catch (System.Exception ex)
                                {
                                    DroidUtilities.LogAnalytics(nameof(BTRestartReceiver) + ":" + nameof(OnReceive) + ":" + "EnableBT", ex.Message, LogType.Exception);
                                }
                            }, 500);
                        }
                        catch (System.Exception ex)
                        {
                            DroidUtilities.LogAnalytics(nameof(BTRestartReceiver) + ":" + nameof(OnReceive) + ":" + "DisableBT", ex.Message, LogType.Exception);
                        }
                    }), 500);
                    // This runs at once on the background task, not after the posted disable and
                    // enable.
                    var notificationManagerCompat = NotificationManagerCompat.From(Application.Context);
                    notificationManagerCompat.Cancel(1001);
                }
                catch (System.Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(BTRestartReceiver) + ":" + nameof(OnReceive), ex.Message, LogType.Exception);
                }
            });
        }
    }
}
