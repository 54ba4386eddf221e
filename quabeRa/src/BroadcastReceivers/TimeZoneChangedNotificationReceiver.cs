/*
 * When the device time zone changes, it cancels the daily schedule and registers it again through
 * DroidUtilities on a background task.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using alraVo.Common;
using quabeRa.BleHelper;
using quabeRa.BleHelper.Util;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.BroadcastReceivers
{
    //Device timezone/timezone related changes
    [BroadcastReceiver(Exported = true)]
    [IntentFilter(new[] { Intent.ActionTimezoneChanged }, Categories = new[] { Intent.CategoryDefault })]
    public class TimeZoneChangedNotificationReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Task.Run(() =>
            {
                try
                {
                    if (intent != null)
                    {
                        // The old schedule is cancelled before the new one is set, so
                        // re-scheduling starts with no schedule in place. An empty string is
                        // passed as the second argument.
                        if (intent.Action.Equals(Intent.ActionTimeSet) || intent.Action.Equals(Intent.ActionTimezoneChanged))
                        {
                            DroidUtilities.CancelDailySchedule(Application.Context);
                            DroidUtilities.ScheduleDailyAlarmManager_Idle(Application.Context, String.Empty);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(TimeZoneChangedNotificationReceiver) + ":" + nameof(OnReceive)
                        , ex.Message, LogType.Exception);
                }
            });
        }
    }
}
