/*
 * Tracks screen on and off broadcasts for the BLE service. OnReceive starts a task without
 * awaiting it, so the broadcast returns at once while the task updates static state on
 * DroidBleService. Screen on also refreshes the low power mode flag; when that flag is set,
 * scanning restarts from a clean state. Other actions are ignored.
 */
using System;
using Android.Content;
using Android.OS;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Util;
using quabeRa.Model;
using alraVo.Common;
using Android.App;

namespace quabeRa.Helper
{
    [BroadcastReceiver(Exported = false)]
    public class ScreenStatusReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // This outer catch covers only starting the task. Exceptions inside the task are
            // handled by its own catch blocks.
            try
            {
                if (intent.Action != null)
                {
                    if ((intent.Action == Intent.ActionScreenOff) || (intent.Action == Intent.ActionScreenOn))
                    {
                        var task = Task.Factory.StartNew(() =>
                        {
                            try
                            {

                                if (intent.Action == Intent.ActionScreenOn)
                                {
                                    //This flag has been used in DroidBleService for repetitive Logs.
                                    DroidBleService.IsScreenBright = true;
                                    DroidBleService.ScreenBrightTime = DateTime.Now;
                                  

                                    try
                                    {
                                        // In low power mode the screen turning on restarts the
                                        // scan cycle. Discovered devices are cleared and the step
                                        // and scan start times are reset. The scan time is chosen
                                        // by build number: 3000 above 23, otherwise 1000. Both
                                        // timers are then restarted, with the device marked as
                                        // moving.
                                        DroidBleService.IslowPowerModeEnabled = DroidUtilities.IsLowPowerModeEnabled(Application.Context);
                                        if (DroidBleService.IslowPowerModeEnabled)
                                        {
                                            DiscoverDeviceList.Clear();
                                            DroidUtilities.LogAnalytics($"Screen Status Receiver", $" Screen On ", LogType.Info);

                                            DroidBleService.lastStepDetectedAt = DateTime.Now;
                                            DroidBleService.LowPowerModeStartScanTime = DateTime.Now;
                                            DroidBleService.scanTime = (int)DroidBleService.BuildNumber > 23 ? 3000 : 1000;
                                            DroidBleService.SetScanTimer(50, -1);
                                            DroidBleService.SetDoorTimer(200, DroidBleService.DoorProcessInterval);
                                            DroidBleService.IsDeviceInMovement = true;
                                        }
                                    }
                                    catch (Exception ae)
                                    {
                                        Log.Debug("ActionScreenOn", ae.Message);
                                    }
                                }
                                else if (intent.Action == Intent.ActionScreenOff)
                                {
                                    // Screen off changes only the brightness flag; timers and the
                                    // low power state are left as they are.
                                    DroidBleService.IsScreenBright = false;
                                }
                            }
                            catch (Exception e)
                            {
                                Android.Util.Log.Debug("OnReceive", e.Message);
                            }
                        });
                    }
                }
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("ScreenStatusReceiver:OnReceive", e.Message, LogType.Info); ;
            }
        }
    }
}
