/*
 * Reacts to the daily start and end alarms by starting or stopping the BLE service. OnReceive
 * leaves early when a foreground mode is enabled, the user is not both validated and registered,
 * or the app has been exited. Otherwise it refreshes the reader whitelist and reads the user
 * preferences with Id 5, 6 and 7. DroidUtilities.DailyScheduleAction then decides from preference
 * 7 whether the schedule is active. A start alarm starts the service or re-arms its timers; an end
 * alarm either stops it or, after a recent read, postpones itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using alraVo.Common;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Helper
{
    /// <summary>Starts and stops the BLE service at the scheduled daily check-in and check-out times</summary>
    [BroadcastReceiver(Exported = false)]
    public class ScheduleDailyReceiver : BroadcastReceiver
    {
        /// <summary>
        /// The request codes and action strings identify the start and end PendingIntents. Because
        /// of this, the end alarm built below with RequestCodeEnd replaces an existing one instead
        /// of adding a second.
        /// </summary>
        public const int RequestCode = 300875; //Any Unique Code
        public const string Action = "com.galdarix.ScheduleDailyReceiver";
        public const string EndAction = "com.galdarix.ScheduleDailyEndReceiver";
        public const int RequestCodeEnd = 300876;
        /// <summary>
        /// Static because Android creates a new receiver instance for each broadcast. It records
        /// that the end alarm was postponed, so that the next actual stop restores the regular
        /// schedule.
        /// </summary>
        public static bool isReschedule = false;
        /// <summary>
        /// The storage group of the registration state, token and preferences read here.
        /// </summary>
        const string userStorage = StorageConstants.MkMobileStorage;

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                DroidUtilities.LogAnalytics("ScheduleDailyReceiver:OnReceive", intent.Action, LogType.Info);


                if (DroidUtilities.IsForgroundEnabled(Application.Context))
                    return;

                SimpleStorage.SetContext(Application.Context);
                bool isValidatedItoken = SimpleStorage.EditGroup(userStorage).Get("IsValidated", false);
                bool isRegistered = SimpleStorage.EditGroup(userStorage).Get("IsRegistered", false);
                if (!isValidatedItoken || !isRegistered)
                    return;

                var appStatus = SimpleStorage.EditGroup(userStorage).Get<bool>("IsExitedApp", false);
                if (appStatus)
                    return;

                DroidUtilities.UpdateReaderWhiteList();

                var userPreferences = SimpleStorage.EditGroup(userStorage).Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
                var startTime = userPreferences.FirstOrDefault(x => x.Id == 5).Value;
                var endTime = userPreferences.FirstOrDefault(x => x.Id == 6).Value;

                if (intent.Action == Action)
                {
                    CheckTimeDifference(startTime);

                }
                else if (intent.Action == EndAction)
                {
                    CheckTimeDifference(endTime);
                }

                if (DroidUtilities.DailyScheduleAction(userPreferences.FirstOrDefault(x => x.Id == 7).Value))
                {
                    if (intent.Action == Action)
                    {
                        DroidUtilities.LogAnalytics("ScheduleDAilyReceiver-OnReceive", "Action-Start", LogType.Info);
                        // If the service is already running, its scan and door timers are re-armed
                        // instead of starting the service again.
                        if (!DroidUtilities.IsBleServiceRunning(Application.Context))
                            DroidUtilities.StartBLEService();
                        else
                        {
                            if (DroidBleService.ScanTimer != null)
                                DroidBleService.SetScanTimer(100, -1);

                            if (DroidBleService.DoorProcessTimer != null)
                                DroidBleService.SetDoorTimer(DroidBleService.DoorProcessInterval, -1);
                        }
                    }
                    else if (intent.Action == EndAction)
                    {
                        // A read within the last SlideTimeMargin minutes keeps the service alive.
                        // The current end alarm is cancelled and a new one is set
                        // SlideTimeMarginInMillis from now, so the stop slides forward for as long
                        // as reads keep arriving.
                        if (DroidBleService.LastReadTime.AddMinutes(Constants.SlideTimeMargin) >= DateTime.Now)
                        {
                            //Schedule again. 
                            DroidUtilities.CancelDailyAlarm(context, intent.Action);
                            Intent intentS = new Intent(context, typeof(ScheduleDailyReceiver));
                            intentS.SetAction(EndAction);
                            PendingIntent pendingIntentS;
                            // From API level 31, Android requires a mutability flag on each
                            // PendingIntent; the added flags come from PendingIntentsFlag.
                            if ((int)Build.VERSION.SdkInt >= 31)
                            {
                                pendingIntentS = PendingIntent.GetBroadcast(context, RequestCodeEnd, intentS, PendingIntentFlags.UpdateCurrent | DroidUtilities.PendingIntentsFlag());
                            }
                            else
                            {
                                pendingIntentS = PendingIntent.GetBroadcast(context, RequestCodeEnd, intentS, PendingIntentFlags.UpdateCurrent);
                            }
                            DroidUtilities.SetExactAndAllowWhileIdleCompact((AlarmManager)context.GetSystemService(Context.AlarmService), AlarmType.RtcWakeup, Java.Lang.JavaSystem.CurrentTimeMillis() + Constants.SlideTimeMarginInMillis, pendingIntentS);
                            isReschedule = true;
                        }
                        else
                        {
                            DroidUtilities.StopBleService();
                            // Only a stop that follows a postponement clears the flag and sets the
                            // regular daily alarm again through ScheduleDailyAlarmManager_Idle.
                            if (isReschedule)
                            {
                                isReschedule = false;
                                DroidUtilities.ScheduleDailyAlarmManager_Idle(context, intent.Action);
                            }
                        }
                    }
                }
                else
                {
                    // When preference 7 does not mark the schedule active, either alarm stops the
                    // service.
                    DroidUtilities.StopBleService();
                }
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("ScheduleDailyReceiver-OnReceive", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Treats time as minutes after midnight, shifted back by SlideTimeMargin. It then takes
        /// the whole-hour part of that value's distance from the current time of day.
        /// </summary>
        public void CheckTimeDifference(int time)
        {
            TimeSpan currentTimeSpan = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            TimeSpan scheduledTimeSpan = TimeSpan.FromMinutes((time - Constants.SlideTimeMargin));
            TimeSpan timeDifference = currentTimeSpan.Subtract(scheduledTimeSpan);

            var difference = Math.Abs(timeDifference.Hours);
        }
    }
}
