/*
 * Handles a private restart broadcast by reviving app work. If the app was in the foreground it
 * brings MainActivity back, then starts the BLE service, or if it already runs, reschedules its
 * scan and door timers. Any exception is only logged, at Info level.
 */
using System;
using Android.App;
using Android.Content;
using quabeRa.Activities;
using quabeRa.Base;

namespace quabeRa.Helper
{
    [BroadcastReceiver(Exported = false)]
    public class AppRestartReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (quabeRa.Base.ApplicationState.IsAppInForground)
                {
                    DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                }
                if (!DroidUtilities.IsBleServiceRunning(Android.App.Application.Context))
                {
                    DroidUtilities.StartBLEService();
                }
                else
                {
                    // Only timers that already exist are rescheduled; a null timer is skipped.
                    if (DroidBleService.ScanTimer != null)
                    {
                        DroidBleService.SetScanTimer(100, -1);
                    }

                    if (DroidBleService.DoorProcessTimer != null)
                    {
                        // The door timer is restarted with the service's own DoorProcessInterval,
                        // unlike the scan timer's fixed 100.
                        DroidBleService.SetDoorTimer(DroidBleService.DoorProcessInterval, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"AppRestartReceiver:OnReceive", ex.Message, quabeRa.Model.LogType.Info);
            }
        }
    }
}
