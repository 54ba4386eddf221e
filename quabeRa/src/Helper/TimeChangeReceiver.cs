/*
 * On a time zone change, cancels the daily schedule and sets it again.
 */
using Android.App;
using Android.Content;
using alraVo.Common;
using quabeRa.Model;

namespace quabeRa.Helper
{
    [BroadcastReceiver(Exported = false)]
    [IntentFilter(new[] { "android.intent.action.TIMEZONE_CHANGED" }, Categories = new[] { Intent.CategoryDefault })]
    public class TimeChangeReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                //Cancel all alarm, to avoid conflict
                DroidUtilities.CancelDailySchedule(context);
                // Cancelling first keeps alarms set before the change from remaining alongside the
                // new ones.
                DroidUtilities.ScheduleDailyAlarmManager_Idle(Application.Context, string.Empty);
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("TimeChangeReceiver:OnReceive", ex.Message, LogType.Exception);
            }
        }
    }
}
