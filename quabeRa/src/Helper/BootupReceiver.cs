/*
 * Runs when the device finishes booting and starts the BLE service if the user is logged in and
 * the current time falls inside the configured daily schedule. It resets the geofence flag in
 * storage and reads the token, registration, exit flag and schedule preferences from the shared
 * SimpleStorage group. The start time is moved earlier and the end time later by fixed margins
 * before the current time is compared with the window.
 */
using Android.App;
using Android.Content;
using Android.OS;
using PerpetualEngine.Storage;
using System;
using System.Linq;
using Xamarin.Essentials;
using alraVo.Common;
using CommonConstants = alraVo.Common.StorageConstants;

namespace quabeRa.Helper
{
    /// <summary>
    /// Exported, with the DEFAULT category, so the system's BOOT_COMPLETED broadcast reaches this
    /// receiver.
    /// </summary>
    [BroadcastReceiver(Exported = true)]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" }, Categories = new[] { "android.intent.category.DEFAULT" })]
    public class BootupReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {

                // Any other action, or a missing one, ends processing before storage is touched.
                if (intent.Action == null || intent.Action != "android.intent.action.BOOT_COMPLETED")
                {
                    return;
                }

                var appContext = Android.App.Application.Context;
                SimpleStorage.SetContext(appContext);

                string xauth = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<string>("SecurityToken");
                bool IsRegistered = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("IsRegistered", false);
                bool isExitedApp = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("IsExitedApp", false);
                // GeofenceAdded is cleared on every boot, before the login checks, so it reads
                // false after a reboot even for users who are logged out.
                SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Put<bool>("GeofenceAdded", false);

                if (string.IsNullOrEmpty(xauth) || !IsRegistered || isExitedApp)
                {
                    return;
                }

                var UserPreferencesValues = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<System.Collections.Generic.List<AppPreferences>>("UserPreferences", new System.Collections.Generic.List<AppPreferences>());

                if (UserPreferencesValues == null)
                {
                    return;
                }

                // Nullable results keep a missing preference apart from one whose value is 0. All
                // three of schedule, start and end must exist for the service to start.
                int? scheduleId = UserPreferencesValues.FirstOrDefault(x => x.Id == (int)Constants.PreferenceActions.Schedule)?.Value;
                int? StartTime = UserPreferencesValues.FirstOrDefault(x => x.Id == (int)Constants.PreferenceActions.StartTime)?.Value;
                int? EndTime = UserPreferencesValues.FirstOrDefault(x => x.Id == (int)Constants.PreferenceActions.EndTime)?.Value;

                if (scheduleId == null || StartTime == null || EndTime == null)
                {
                    DroidUtilities.LogAnalytics("OnUpgradeReceiver:Onreceive", "Schdeule not defined", Model.LogType.Info);
                    return;
                }
                int CfgScheduleId = scheduleId.Value;
                // Preference times are minutes after midnight. For example, StartTime 480 with a
                // StartTimeMargin of 15 opens the window at 465, which is 07:45. Likewise, EndTime
                // 1020 with an EndTimeMargin of 15 closes it at 1035, which is 17:15.
                int CfgStartTime = StartTime.Value - Constants.StartTimeMargin;
                int CfgEndTime = EndTime.Value + Constants.EndTimeMargin;

                // Both conditions must hold: the schedule must apply today, and the time now must
                // lie inside the widened window, both ends included. The window is built on
                // DateTime.Today, so it cannot span midnight.
                if (DroidUtilities.DailyScheduleAction(CfgScheduleId) && (DateTime.Now >= DateTime.Today.AddMinutes(CfgStartTime) && DateTime.Now <= DateTime.Today.AddMinutes(CfgEndTime)))
                {
                    DroidUtilities.StartBLEService();
                }
                else
                {
                    DroidUtilities.LogAnalytics("OnUpgradeReceiver:Onreceive", "Schdeule not exist for current time", Model.LogType.Info);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged with the Info log type, not the Exception type.
                DroidUtilities.LogAnalytics("BootupReceiver:OnReceive", ex.Message, Model.LogType.Info);
            }
        }
    }
}
