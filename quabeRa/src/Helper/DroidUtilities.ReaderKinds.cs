/*
 * Helpers for the home screen, emergency popups, alerts and BLE reader access, all kept in one
 * static partial class. setAccessStatusData reads questionnaire state from the "MkMobileStorage"
 * group of SimpleStorage and restyles the home header, locking or unlocking the home controls. The
 * alarm methods build one PendingIntent (request code 300873, the UpdateReaderListReceiver action)
 * for a daily reader-list refresh; scheduling, cancelling and checking match only because all
 * three build it the same way. Notify and NotifyEmergency merge user preferences with the ringer
 * mode to choose sound and vibration. GetCharacteristicData picks a reader's BLE key and door
 * action and asks CardEncryption for the payload. The bit-mask helpers sort readers by bits 5–8 of
 * their type flag.
 */
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Application = Android.App.Application;
using String = System.String;
using ReaderType = alraVo.Common.ReaderType;
using Galdarix.Ble.DataContracts;
using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;

namespace quabeRa.Helper
{
    public static partial class DroidUtilities
    {
        /// <summary>
        /// Sets the home header's visibility on the calling thread, then posts the colour, text and
        /// clickability changes to the current activity's UI thread. Some controls are static
        /// fields on HomeFragment and some are instance fields on the fragment passed in, so both
        /// must be set up before this runs.
        /// </summary>
        public static void setAccessStatusData(HomeFragment fragment)
        {
            // A new QuestionnaireDetails is passed as the default, so later code sees a non-null
            // object even when nothing has been stored yet.
            QuestionnaireDetails questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<QuestionnaireDetails>("QuestionnaireDetails", new QuestionnaireDetails());
            // The drawer items are refreshed before the try, so an exception here is not caught by
            // this method.
            MainActivity.setDrawerListItems();
            try
            {
                // Visibility: an exempt user always sees the header. A user who is not subscribed,
                // or who has opted out, gets Invisible (the layout still takes its space).
                // Everyone else sees it.
                if (questionnaireDetails.ExemptQuestionnaire)
                {
                    fragment.homeHeaderAccessLayout.Visibility = Android.Views.ViewStates.Visible;
                }
                else if (!questionnaireDetails.IsQuestionnaireSubscribed || questionnaireDetails.IsOptOutEmployeeQuestionnaire)
                {
                    fragment.homeHeaderAccessLayout.Visibility = Android.Views.ViewStates.Invisible;
                }
                else
                {
                    fragment.homeHeaderAccessLayout.Visibility = Android.Views.ViewStates.Visible;
                }

                // The lambda runs later on the UI thread, outside this outer try. It therefore has
                // its own try/catch, and its failures are logged from inside it.
                ApplicationState.CurrentActivity.RunOnUiThread(() =>
                {

                    try
                    {

                        // Green or Exempted unlocks the home screen. Any other tag falls to the
                        // red branch below. setAccessStatusTag is re-evaluated at each comparison,
                        // here and in the nested checks.
                        if (setAccessStatusTag(questionnaireDetails) == TagUI.Green || setAccessStatusTag(questionnaireDetails) == TagUI.Exempted)
                        {
                            // The elevator controls are touched only when the elevator feature is
                            // on.
                            if (HomeFragment.isElevatorEnabled)
                            {
                                HomeFragment.lPickerDialog.Clickable = true;
                                HomeFragment.helpview.Clickable = true;
                                HomeFragment.elevhelp.Clickable = true;
                                HomeFragment.frameElevatorLayout.Alpha = 1;
                            }
                            HomeFragment.frameReaderTileLayout.Alpha = 1;
                            HomeFragment.footer.Alpha = 1;
                            HomeFragment.lGaldarixAlert.Alpha = 1;

                            fragment._imgSourceAlert.Clickable = true;
                            HomeFragment.lGaldarixAlert.Clickable = true;
                            fragment._imgGlimpse.Clickable = true;
                            fragment._imgMyGaldarix.Clickable = true;
                            HomeFragment.readerTile.Clickable = true;
                            // Read with no default, so if the flag was never stored it comes back
                            // as false.
                            bool isQuestionnaireAgreed = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("isQuestionnaireAgreed");
                            // Exempted shows a green header with the fixed text "EXEMPT" and the
                            // short date.
                            if (setAccessStatusTag(questionnaireDetails) == TagUI.Exempted)
                            {
                                fragment.homeHeaderAccessLayout.SetBackgroundResource(Resource.Drawable.rounded_corner_green_design);
                                fragment.home_header_access_date_textView.Text = getAccessHeaderStatusDateString();
                                fragment.home_header_access_date_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_white, null));
                                fragment.home_header_access_textView.Text = "EXEMPT";
                                fragment.home_header_access_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_white, null));
                                fragment.home_header_access_imageView.SetImageResource(Resource.Drawable.green_accesstile_icon);
                            }
                            else if (setAccessStatusTag(questionnaireDetails) == TagUI.Agreed && isQuestionnaireAgreed)
                            {
                                // Reached only when the tag is Agreed and the stored
                                // isQuestionnaireAgreed flag is also true. The header shows the
                                // show_today string on green.
                                fragment.homeHeaderAccessLayout.SetBackgroundResource(Resource.Drawable.rounded_corner_green_design);
                                fragment.home_header_access_date_textView.Text = getAccessHeaderStatusDateString();
                                fragment.home_header_access_date_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_white, null));
                                fragment.home_header_access_textView.Text = Application.Context.GetString(Resource.String.show_today);
                                fragment.home_header_access_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_white, null));
                                fragment.home_header_access_imageView.SetImageResource(Resource.Drawable.green_accesstile_icon);
                            }
                            else
                            {
                                // Any other unlocked tag (Green without the stored agreement, for
                                // example) still gets the red "not today" header, even though the
                                // controls above were unlocked.
                                fragment.homeHeaderAccessLayout.SetBackgroundResource(Resource.Drawable.rounded_corner_red_design);
                                fragment.home_header_access_date_textView.Text = getAccessHeaderStatusDateString();
                                fragment.home_header_access_date_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_dark_red, null));
                                fragment.home_header_access_textView.Text = Application.Context.GetString(Resource.String.show_not_today);
                                fragment.home_header_access_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_dark_red, null));
                                fragment.home_header_access_imageView.SetImageResource(Resource.Drawable.red_accesstile_icon);
                            }

                        }
                        else
                        {
                            // The controls are dimmed to half alpha and made unclickable only for
                            // opt-in questionnaire access. Without opt-in they keep their current
                            // state, but the header below still turns red.
                            if (questionnaireDetails != null && questionnaireDetails.IsOptInQuestionnaireAccess)
                            {
                                if (HomeFragment.isElevatorEnabled)
                                {
                                    HomeFragment.lPickerDialog.Clickable = false;
                                    HomeFragment.helpview.Clickable = false;
                                    HomeFragment.elevhelp.Clickable = false;
                                    HomeFragment.frameElevatorLayout.Alpha = 0.5f;
                                }

                                HomeFragment.frameReaderTileLayout.Alpha = 0.5f;
                                HomeFragment.footer.Alpha = 0.5f;
                                HomeFragment.lGaldarixAlert.Alpha = 0.5f;

                                fragment._imgSourceAlert.Clickable = false;
                                HomeFragment.lGaldarixAlert.Clickable = false;
                                fragment._imgGlimpse.Clickable = false;
                                fragment._imgMyGaldarix.Clickable = false;
                                HomeFragment.readerTile.Clickable = false;
                            }
                            // The red header is applied on every locked path, whether or not the
                            // controls were disabled.
                            fragment.homeHeaderAccessLayout.SetBackgroundResource(Resource.Drawable.rounded_corner_red_design);
                            fragment.home_header_access_date_textView.Text = getAccessHeaderStatusDateString();
                            fragment.home_header_access_date_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_dark_red, null));
                            fragment.home_header_access_textView.Text = Application.Context.GetString(Resource.String.show_not_today);
                            fragment.home_header_access_textView.SetTextColor(Application.Context.Resources.GetColor(Resource.Color.color_dark_red, null));
                            fragment.home_header_access_imageView.SetImageResource(Resource.Drawable.red_accesstile_icon);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reports exceptions raised inside the UI-thread callback.
                        LogAnalytics("Droid Utilities : setAccessStatusData", ex.Message, LogType.Exception);
                    }
                });

            }
            catch (Exception ex)
            {
                // Reports exceptions from reading storage details and setting visibility on the
                // calling thread.
                LogAnalytics("Droid Utilities : setAccessStatusData", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Long local date: full month name, two-digit day and four-digit year, formatted with the
        /// current culture.
        /// </summary>
        private static string getAccessStatusDateString()
        {
            return DateTime.Now.ToString("MMMM dd, yyyy");
        }

        /// <summary>
        /// Short local date used in the home header: abbreviated month name and two-digit day.
        /// </summary>
        private static string getAccessHeaderStatusDateString()
        {
            return DateTime.Now.ToString("MMM dd");
        }

        /// <summary>
        /// Extension on int that maps an emergency type id to display text. Returns an empty string
        /// if the lookup throws.
        /// </summary>
        public static string GetEmergencyName(this int emergencyTypeId)
        {
            var emergencyActivityText = string.Empty;
            try
            {
                // The cast does not validate the value, so ids outside the enum fall to the
                // default branch and are not rejected.
                var emergencyType = (EmergencyType)emergencyTypeId;
                switch (emergencyType)
                {
                    case EmergencyType.Emergency:
                        emergencyActivityText = "Emergency";
                        break;
                    case EmergencyType.ActiveShooter:
                        emergencyActivityText = "Active Shooter";
                        break;
                    case EmergencyType.FireAlert:
                        emergencyActivityText = "Fire Alert";
                        break;
                    case EmergencyType.PowerOutage:
                        emergencyActivityText = "Power Outage";
                        break;
                    case EmergencyType.WeatherAlert:
                        emergencyActivityText = "Weather Alert";
                        break;
                    case EmergencyType.SuspiciousActivity:
                        emergencyActivityText = "Suspicious Activity";
                        break;
                    case EmergencyType.SuspiciousPackage:
                        emergencyActivityText = "Suspicious Package";
                        break;
                    case EmergencyType.FacilityIssue:
                        emergencyActivityText = "Facility Issue";
                        break;
                    case EmergencyType.NetworkOutage:
                        emergencyActivityText = "Network Outage";
                        break;
                    // GeneralEmergency and Emergency both display the same text.
                    case EmergencyType.GeneralEmergency:
                        emergencyActivityText = "Emergency";
                        break;
                    default:
                        // Any other id, including undefined ones, takes an enterprise-specific
                        // string resource resolved against the current activity.
                        emergencyActivityText = EnterpriseHelper.GetTextForCurrentEnterprise(ApplicationState.CurrentActivity, Resource.String.EmergencyReportSuccessMessageAHAB);
                        break;
                }
            }
            catch (Exception ex)
            {
                // On failure the text stays string.Empty, and that is what the caller receives.
                LogAnalytics(nameof(GetEmergencyName), ex.Message, LogType.Exception);
            }
            return emergencyActivityText;
        }

        /// <summary>
        /// Opens the approval screen. The constant false return is what callers get from every
        /// call.
        /// </summary>
        public static bool OnEmgReportApprovalPopupClick()
        {
            StartActivity(Application.Context, typeof(EmergencyReportApproval));
            return false;
        }

        /// <summary>
        /// Opens ActiveShooterActivity and always returns false.
        /// </summary>
        public static bool OnEmgReportedPopupClick()
        {
            StartActivity(Application.Context, typeof(ActiveShooterActivity));
            return false;
        }

        /// <summary>
        /// The stored "IsIC" flag, false when absent, decides where the rejected popup leads:
        /// MainActivity when it is set, EmergencyRejected otherwise.
        /// </summary>
        public static bool OnEmgRejectedddPopupClick()
        {
            try
            {
                if (SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false))
                {
                    StartActivity(Application.Context, typeof(MainActivity));
                }
                else
                {
                    StartActivity(Application.Context, typeof(EmergencyRejected));
                }
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(OnEmgResolvedPoupClick), ex.Message, LogType.Exception);
            }
            return false;
        }
        /// <summary>
        /// Always returns true, whichever path runs and even when an exception is caught.
        /// </summary>
        public static bool OnEmgResolvedPoupClick()
        {
            try
            {
                // With no tracked current activity the method cannot inspect the screen, so it
                // falls back to opening MainActivity.
                if (ApplicationState.CurrentActivity == null)
                {
                    StartActivity(Application.Context, typeof(MainActivity));
                    return true;
                }
                // On either emergency screen it navigates to MainActivity. On any other screen it
                // only updates the main toolbar icon.
                if (ApplicationState.CurrentActivity is ActiveShooterActivity || ApplicationState.CurrentActivity is EmergencyReportedActivity)
                {
                    StartActivity(Application.Context, typeof(MainActivity));
                }
                else
                {
                    MainActivity.SetIconToolbar(1);
                }
            }
            catch (Exception ex)
            {
                LogAnalytics(nameof(OnEmgResolvedPoupClick), ex.Message, LogType.Exception);
            }
            return true;
        }

        /// <summary>
        /// Starts MainActivity from the application context and always returns false.
        /// </summary>
        public static bool StartMainActivity()
        {
            StartActivity(Application.Context, typeof(MainActivity));
            return false;
        }

        /// <summary>
        /// Schedules an inexact, repeating RTC wakeup broadcast to UpdateReaderListReceiver.
        /// CancelAlarm and IsAlarmScheduled depend on the same receiver, action and request code to
        /// find this PendingIntent again.
        /// </summary>
        public static void ScheduleAlarm(Android.Content.Context appContext)
        {
            Android.Content.Intent intent = new Android.Content.Intent(appContext,
                typeof(UpdateReaderListReceiver));
            // Android matches PendingIntents by request code and by the intent's action and
            // component, so this action string must stay identical in all three alarm methods.
            intent.SetAction("com.galdarix.UpdateAuthorizedReadersService");

            Android.App.PendingIntent pIntent;
            // From Android 12 (S) onward the extra flag from PendingIntentsFlag is OR-ed with
            // UpdateCurrent. UpdateCurrent keeps one PendingIntent and refreshes its extras rather
            // than creating another.
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.S)
            {
                pIntent = Android.App.PendingIntent.GetBroadcast(appContext,
                        300873,
                        intent,
                        Android.App.PendingIntentFlags.UpdateCurrent | PendingIntentsFlag());
            }
            else
            {
                pIntent = Android.App.PendingIntent.GetBroadcast(appContext,
                         300873,
                         intent,
                         Android.App.PendingIntentFlags.UpdateCurrent);
            }

            //From now to 2 am
            var c = Java.Util.Calendar.Instance;
            // The first trigger is set to tomorrow at hour 2, keeping the current minutes and
            // seconds. For example, a call at 14:37 first fires around 02:37 the next day.
            c.TimeInMillis = Java.Lang.JavaSystem.CurrentTimeMillis() + 24 * 60 * 60 * 1000;
            // Only the hour is replaced. Adding the 24 hours first keeps the trigger in the future
            // even when the call happens before 2 am.
            c.Set(Java.Util.CalendarField.HourOfDay, 2); //2 am

            try
            {
                // The random offset goes into the repeat interval, not the first trigger time. The
                // remainder lies between -2,699,999 and 2,699,999 ms, and Math.Abs turns it into 0
                // to just under 45 minutes. For example, 86,400,000 + 1,200,000 = 87,600,000 ms, a
                // repeat of 24 h 20 min.
                Java.Util.Random random = new Java.Util.Random();
                //Repeat for 24 hr, start from 2 am + random
                var interval = 24 * 60 * 60 * 1000 + Math.Abs(random.NextLong() % (45 * 60 * 1000));

                Android.App.AlarmManager alarmManager = (Android.App.AlarmManager)appContext.GetSystemService(Android.Content.Context.AlarmService);
                // SetInexactRepeating lets the system batch the alarm, so the actual firing time
                // can drift from these values.
                alarmManager.SetInexactRepeating(Android.App.AlarmType.RtcWakeup, c.TimeInMillis, interval, pIntent);
            }
            catch (Exception ex)
            {
                // Scheduling failures are only written to the debug log. Nothing is rethrown and
                // nothing tells the caller.
                Android.Util.Log.Debug("DroidBleService", "Exception: Schedule alarm " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the PendingIntent exactly as ScheduleAlarm does, so that AlarmManager.Cancel
        /// matches the scheduled alarm and removes it.
        /// </summary>
        public static void CancelAlarm(Android.Content.Context appContext)
        {
            Android.Content.Intent intent = new Android.Content.Intent(appContext,
               typeof(UpdateReaderListReceiver));
            // Must equal the action used in ScheduleAlarm; with a different action the cancel
            // would match nothing.
            intent.SetAction("com.galdarix.UpdateAuthorizedReadersService");

            Android.App.PendingIntent pIntent;
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.S)
            {
                pIntent = Android.App.PendingIntent.GetBroadcast(appContext,
                        300873,
                        intent,
                        Android.App.PendingIntentFlags.UpdateCurrent | PendingIntentsFlag());
            }
            else
            {
                pIntent = Android.App.PendingIntent.GetBroadcast(appContext,
                         300873,
                         intent,
                         Android.App.PendingIntentFlags.UpdateCurrent);
            }

            Android.App.AlarmManager alarmManager = (Android.App.AlarmManager)appContext.GetSystemService(Android.Content.Context.AlarmService);
            // The null-conditional call skips the cancel if the alarm service could not be
            // obtained.
            alarmManager?.Cancel(pIntent);
        }

        /// <summary>
        /// Checks for the ScheduleDailyReceiver end alarm under request code 300876. NoCreate makes
        /// GetBroadcast return null instead of creating a new PendingIntent, so a non-null result
        /// means a matching one exists.
        /// </summary>
        private static bool IsEndAlarmScheduled(Android.Content.Context appContext)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt < (int)Android.OS.BuildVersionCodes.S)
            {
                return Android.App.PendingIntent.GetBroadcast(appContext,
                         300876,
                        new Android.Content.Intent(appContext,
                           typeof(ScheduleDailyReceiver)).SetAction("com.galdarix.ScheduleDailyEndReceiver"),
                        Android.App.PendingIntentFlags.NoCreate) != null;
            }
            else
            {
                return Android.App.PendingIntent.GetBroadcast(appContext,
                         300876,
                        new Android.Content.Intent(appContext,
                           typeof(ScheduleDailyReceiver)).SetAction("com.galdarix.ScheduleDailyEndReceiver"),
                        Android.App.PendingIntentFlags.NoCreate | PendingIntentsFlag()) != null;
            }
        }

        /// <summary>
        /// Reports whether the daily refresh PendingIntent from ScheduleAlarm exists. It uses the
        /// same code, receiver and action, and NoCreate means nothing is created as a side effect
        /// of the check.
        /// </summary>
        public static bool IsAlarmScheduled(Android.Content.Context appContext)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.S)
            {
                return Android.App.PendingIntent.GetBroadcast(appContext,
                        300873,
                       new Android.Content.Intent(appContext,
                          typeof(UpdateReaderListReceiver)).SetAction("com.galdarix.UpdateAuthorizedReadersService"),
                       Android.App.PendingIntentFlags.NoCreate | PendingIntentsFlag()) != null;
            }
            else
            {
                return Android.App.PendingIntent.GetBroadcast(appContext,
                        300873,
                       new Android.Content.Intent(appContext,
                          typeof(UpdateReaderListReceiver)).SetAction("com.galdarix.UpdateAuthorizedReadersService"),
                       Android.App.PendingIntentFlags.NoCreate) != null;
            }
        }

        /// <summary>
        /// Plays the emergency sound and a 500 ms vibration according to the ringer mode only. User
        /// preferences are not read here, unlike in Notify.
        /// </summary>
        public static void NotifyEmergency(Android.Content.Context appContext, string contentText)
        {
            Android.Media.MediaPlayer mediaPlayer = null;
            Android.OS.Vibrator vibrator = null;
            try
            {
                var playSound = true;
                var vibration = true;
                // Silent mode turns off both outputs and Vibrate mode turns off only sound. Normal
                // mode and any unknown mode keep both on.
                switch (DroidAudioManager.Instance.RingerMode)
                {
                    case Android.Media.RingerMode.Silent:
                        playSound = false;
                        vibration = false;
                        break;
                    case Android.Media.RingerMode.Vibrate:
                        playSound = false;
                        break;
                    case Android.Media.RingerMode.Normal:
                        break;
                    default:
                        break;
                }

                // Returns early when both outputs are off, so no media player or vibrator is
                // requested.
                if (playSound == false && vibration == false)
                {
                    return;
                }

                if (playSound)
                {
                    // The player is taken for the EmergencyDescriptionYes action and started only
                    // if it is not already playing, which avoids restarting a sound mid-play.
                    mediaPlayer = DroidAudioManager.Instance.GetMediaPlayer(ActionType.EmergencyDescriptionYes);
                    if (mediaPlayer != null && mediaPlayer.IsPlaying == false && mediaPlayer != null)
                    {
                        mediaPlayer.Start();
                    }
                }


                if (vibration)
                {
                    vibrator = DroidAudioManager.Instance.Vibrator;
                }

                // The vibrator is read in the block just above under the same condition, so it is
                // set whenever this branch runs.
                if (vibration)
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.O)
                    {
                        // From Android O a one-shot VibrationEffect of 500 ms is used, where -1
                        // asks for the default amplitude.
                        vibrator.Vibrate(Android.OS.VibrationEffect.CreateOneShot(500L, -1));
                    }
                    else
                    {
#pragma warning disable
                        vibrator.Vibrate(500L);
#pragma warning restore
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the method logs, then raises a local notification instead of the
                // sound or vibration.
                Android.Util.Log.Debug(Tag, "--NotifyEmergency--" + ex.Message);

                ShowLocalNotification("NotifyEmergency");
            }
        }

        /// <summary>
        /// Plays feedback for an alert action type. It combines stored user preferences with the
        /// ringer mode, and applies special handling to RealTimeEnter and OneMinuteReminder.
        /// </summary>
        public static void Notify(Android.Content.Context appContext, string contentText, ActionType actionType)
        {

            // RealTimeEnter produces no sound or vibration at all.
            if (actionType == ActionType.RealTimeEnter)
            {
                return;
            }

            Android.Media.MediaPlayer mediaPlayer = null;
            Android.OS.Vibrator vibrator = null;
            try
            {
                // The storage context is set from the caller's context before the read, so this
                // method can run outside an activity.
                SimpleStorage.SetContext(appContext);
                var userPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
                // Preference Id 1 gives the sound setting and Id 3 the vibration setting. Each
                // value is converted with Convert.ToBoolean.
                var playSound = Convert.ToBoolean(userPreferences.Where(x => x.Id == 1).FirstOrDefault().Value);
                var vibration = Convert.ToBoolean(userPreferences.Where(x => x.Id == 3).FirstOrDefault().Value);

                // The ringer mode can only turn outputs off; it never turns on one the user has
                // disabled.
                switch (DroidAudioManager.Instance.RingerMode)
                {
                    case Android.Media.RingerMode.Silent:
                        playSound = false;
                        vibration = false;
                        break;
                    case Android.Media.RingerMode.Vibrate:
                        playSound = false;
                        break;
                    case Android.Media.RingerMode.Normal:
                        break;
                    default:
                        break;
                }

                if (playSound == false && vibration == false)
                {
                    return;
                }



                // A OneMinuteReminder never fetches the vibrator.
                if (vibration && actionType != ActionType.OneMinuteReminder)
                {
                    vibrator = DroidAudioManager.Instance.Vibrator;
                }
                if (playSound)
                {
                    mediaPlayer = DroidAudioManager.Instance.GetMediaPlayer(actionType);

                    // For a OneMinuteReminder with sound allowed, vibration is cleared and the
                    // fetched player is not started.
                    if (actionType == ActionType.OneMinuteReminder)
                    {
                        vibration = false;
                    }
                    // Every other action starts its player if it is not already playing.
                    if (actionType != ActionType.OneMinuteReminder && mediaPlayer != null && mediaPlayer.IsPlaying == false && mediaPlayer != null)
                    {
                        mediaPlayer.Start();
                    }
                }




                // Vibrates for 500 ms, using the same API-level split as NotifyEmergency.
                if (vibration)
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.O)
                    {
                        vibrator.Vibrate(Android.OS.VibrationEffect.CreateOneShot(500L, -1));
                    }
                    else
                    {
#pragma warning disable
                        vibrator.Vibrate(500L);
#pragma warning restore
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in this sequence is replaced by a local notification, then logged.
                ShowLocalNotification("Notify");
                Android.Util.Log.Debug("galdarix", ex.Message);
            }
        }

        /// <summary>
        /// After an app update it marks every permission popup as already shown, but only if no
        /// permission record exists yet.
        /// </summary>
        public static void UpdatePermissionFlags()
        {
            try
            {
                string versionName = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName;
                string appVersion = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("InstalledAppVersion", string.Empty);
                // Differs only when a version was stored before and it does not match the
                // installed one, ignoring case. With no stored version, as on a first install,
                // nothing changes.
                bool versionChanged = !String.IsNullOrEmpty(appVersion) && !appVersion.Equals(versionName, StringComparison.OrdinalIgnoreCase);//check app version changed 
                if (versionChanged)
                {
                    PermissionsSimpleStorage permissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<PermissionsSimpleStorage>("PermissionsSimpleStorage");//get ps storage
                    // An existing record is left as is, so popups the user has already answered
                    // keep their saved state.
                    if (permissionsSimpleStorage == null)
                    {
                        permissionsSimpleStorage = new PermissionsSimpleStorage();//create new ps storage
                        permissionsSimpleStorage.LocationPopupShown = true; //set a 'true' value for all properties so the App will not ask for permissions at first login after update
                        permissionsSimpleStorage.ReadPhoneStatePopupShown = true;
                        permissionsSimpleStorage.ActivityPopupShown = true;
                        permissionsSimpleStorage.BackgroundLocationPopupShown = true;
                        permissionsSimpleStorage.CameraPopupShown = true;
                        permissionsSimpleStorage.BluetoothPopupShown = true;
                        SimpleStorage.EditGroup("MkMobileStorage").Put<PermissionsSimpleStorage>("PermissionsSimpleStorage", permissionsSimpleStorage);//put to ps storage
                    }
                }
            }
            catch (Exception exception)
            {
                LogAnalytics(" UpdatePermissionFlags ", exception.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Builds the device description. Model joins brand and model with a hyphen, BuildId is the
        /// Android release string, and AppVersion comes from the installed package.
        /// </summary>
        public static DeviceInfo GetDeviceInfo()
        {
            return new DeviceInfo()
            {
                Model = Build.Brand + "-" + Build.Model,
                BuildId = Build.VERSION.Release,
                Manufacturer = Build.Manufacturer,
                AppVersion = Android.App.Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName,
                WebApiVersion = "1.10"
            };
        }

        /// <summary>
        /// Passes the check to the shared BLE helper held by ApplicationStartup.
        /// </summary>
        public static bool IsBleServiceRunning(Android.Content.Context appContext)
        {
            return ApplicationStartup.bLEHelper.IsBleServiceRunning(appContext);
        }

        /// <summary>
        /// True if any installation-mode subscription belongs to the smart elevator module. If the
        /// subscription list is null, Any is never called and the result is false.
        /// </summary>
        public static bool IsHandsFloorSelectionEnabled()
        {
            var chfsEnabled = DroidBleService.ReaderInstModeSubscription?.Any(x => x.ModuleId == Constants.SmartElevatorModuleID);
            if (chfsEnabled == null)
                return false;
            return (bool)chfsEnabled;
        }

        /// <summary>
        /// Same check as IsHandsFloorSelectionEnabled, limited to one building id. A null list
        /// yields false.
        /// </summary>
        public static bool IsHandsFloorSelectionEnabledBldg(int buildingId)
        {
            var chfsEnabled = DroidBleService.ReaderInstModeSubscription?.Any(x => x.ModuleId == Constants.SmartElevatorModuleID && x.BuildingId == buildingId);
            if (chfsEnabled == null)
                return false;
            return (bool)chfsEnabled;
        }

        /// <summary>
        /// Builds the GATT payload for a reader found in the whitelist. It returns null when the
        /// reader is unknown, when no key exists, or on any exception. destinationFloor is set only
        /// when an elevator floor is chosen.
        /// </summary>
        public static byte[] GetCharacteristicData(string readerMacAddress, short rssi, out ElevatorDetails destinationFloor)
        {
            byte[] characteristicvalue = null;
            destinationFloor = null;
            try
            {
                // The key dates are compared with the UTC calendar date, not the local date.
                DateTime currentUtcDate = DateTime.UtcNow.Date;
                // Finds the reader by MAC address, ignoring case. If no entry matches, the method
                // returns null.
                BleReaderDetails bleReaderDetail = DroidBleService.CustomReaderWhiteList.FirstOrDefault(x => x.ReaderMacAddress.Equals(readerMacAddress, StringComparison.OrdinalIgnoreCase));

                if (bleReaderDetail != null)
                {
                    // Get latest Key for device from whitelist
                    LogAnalytics("GetCharacteristicData", "Notify Type  :" + bleReaderDetail.NotifyDoorOpen, LogType.Info);
                    // ValidKeys may be null; the null-conditional then yields null and the
                    // fallback below runs.
                    ValidKey validKeyForToday = bleReaderDetail.ValidKeys?.FirstOrDefault(x => x.ValidDate.Date.Equals(currentUtcDate.Date));
                    if (validKeyForToday == null)
                    {
                        LogAnalytics("GetCharacteristicData", "No BLE key found for today. Trying to get last valid key", LogType.Info);
                        // The fallback takes the key with the latest ValidDate, whatever that date
                        // is.
                        ValidKey validKeyForLast = bleReaderDetail?.ValidKeys?.OrderByDescending(x => x.ValidDate.Date)?.FirstOrDefault();
                        validKeyForToday = validKeyForLast;
                    }

                    // With no key at all no payload is built. The method may instead queue a
                    // reader-list refresh.
                    if (validKeyForToday == null)
                    {
                        LogAnalytics("GetCharacteristicData", "No BLE key found for this reader", LogType.Info);

                        try
                        {
                            // A refresh is queued only if more than 60 seconds have passed since
                            // RefreshReaderListRequestAt, which limits repeated requests.
                            if (DroidBleService.RefreshReaderListRequestAt.AddSeconds(60) < DateTime.Now)
                            {
                                LogAnalytics("GetCharacteristicData", "Request to refresh reader list", LogType.Info);
                                var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(UpdateReaderListService));
                                UpdateReaderListService.EnqueueWork(Android.App.Application.Context, intent);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogAnalytics("GetCharacteristicData", ex.Message, LogType.Exception);
                        }
                    }
                    else
                    {
                        // Get incremental Time byte. If valid create and/or update timebyte for the reader details
                        if (bleReaderDetail.isVkkGiven == false)
                        {
                            // TimeBytes is recomputed only when isVkkGiven is false. When the user
                            // tapped to open or gave intent, the time byte is built with false,
                            // whatever the reader's isVkkReader value.
                            if (bleReaderDetail.ITappedToOpen || bleReaderDetail.IsIntentGiven)
                            {
                                bleReaderDetail.TimeBytes = CardEncryption.GetTimeByte(false);
                            }
                            else
                            {
                                bleReaderDetail.TimeBytes = CardEncryption.GetTimeByte(bleReaderDetail.isVkkReader);
                            }
                        }

                        // An intent or tap forces NotifyIntentOpen. The value is stored on
                        // bleReaderDetail, so later uses of this entry see it.
                        bleReaderDetail.NotifyDoorOpen = bleReaderDetail.IsIntentGiven || bleReaderDetail.ITappedToOpen ? DoorAction.NotifyIntentOpen : bleReaderDetail.NotifyDoorOpen;//Added for Autounlock Intended Open

                        // A hallway reader goes down the elevator path only when the action is not
                        // DontOpen and hands-free floor selection is enabled for its building.
                        if (bleReaderDetail.NotifyDoorOpen != DoorAction.DontOpen
                            && (bleReaderDetail.IsDDHallwayReader || bleReaderDetail.IsTypeCIHallwayReader) && IsHandsFloorSelectionEnabledBldg(bleReaderDetail.BuildingId))
                        {
                            // When a floor is found, the payload is sent as ElevatorPanelOpen with
                            // the floor number. Otherwise the reader's own door action is used.
                            destinationFloor = DroidElevatorHelper.GetDesitnationFloor(bleReaderDetail);
                            if (destinationFloor != null)
                            {
                                characteristicvalue = CardEncryption.GetGattCharacteristicData(bleReaderDetail.TimeBytes, DroidBleService.UserVirtualCard,
                                validKeyForToday.BleKey, rssi, DoorAction.ElevatorPanelOpen, bleReaderDetail.EntryLockoutCode, bleReaderDetail.SequenceNumber,
                                bleReaderDetail.IsIntentGiven, bleReaderDetail.isVkkGiven, destinationFloor.FloorNumber);
                            }
                            else
                            {
                                LogAnalytics("GetCharacteristicData", "no destination floor", LogType.Info);
                                characteristicvalue = CardEncryption.GetGattCharacteristicData(bleReaderDetail.TimeBytes, DroidBleService.UserVirtualCard,
                                validKeyForToday.BleKey, rssi, bleReaderDetail.NotifyDoorOpen, bleReaderDetail.EntryLockoutCode, bleReaderDetail.SequenceNumber,
                                bleReaderDetail.IsIntentGiven, bleReaderDetail.isVkkGiven);
                            }
                        }

                        else if (bleReaderDetail.NotifyDoorOpen != DoorAction.DontOpen && DroidElevatorHelper.IsTypeCIElevatorCarReader(bleReaderDetail)
                            && IsHandsFloorSelectionEnabledBldg(bleReaderDetail.BuildingId))
                        {
                            // Type CI elevator car readers use their own floor lookup, with the
                            // same fallback to the plain payload.
                            destinationFloor = DroidElevatorHelper.GetDesitnationFloorForCIElevator(bleReaderDetail);
                            if (destinationFloor != null)
                            {
                                characteristicvalue = CardEncryption.GetGattCharacteristicData(bleReaderDetail.TimeBytes, DroidBleService.UserVirtualCard,
                               validKeyForToday.BleKey, rssi, DoorAction.ElevatorPanelOpen, bleReaderDetail.EntryLockoutCode, bleReaderDetail.SequenceNumber,
                               bleReaderDetail.IsIntentGiven, bleReaderDetail.isVkkGiven, destinationFloor.FloorNumber);
                            }
                            else
                            {
                                LogAnalytics("GetCharacteristicData", "no destination floor", LogType.Info);
                                characteristicvalue = CardEncryption.GetGattCharacteristicData(bleReaderDetail.TimeBytes, DroidBleService.UserVirtualCard,
                                validKeyForToday.BleKey, rssi, bleReaderDetail.NotifyDoorOpen, bleReaderDetail.EntryLockoutCode, bleReaderDetail.SequenceNumber,
                                bleReaderDetail.IsIntentGiven, bleReaderDetail.isVkkGiven);
                            }
                        }
                        else
                        {
                            // Every other reader gets the plain payload with its current door
                            // action and no floor.
                            characteristicvalue = CardEncryption.GetGattCharacteristicData(bleReaderDetail.TimeBytes, DroidBleService.UserVirtualCard,
                                validKeyForToday.BleKey, rssi, bleReaderDetail.NotifyDoorOpen, bleReaderDetail.EntryLockoutCode, bleReaderDetail.SequenceNumber,
                                bleReaderDetail.IsIntentGiven, bleReaderDetail.isVkkGiven);
                        }

                    }
                }
                else
                {
                    // A reader missing from the whitelist is logged and gets a null result.
                    LogAnalytics("Information", "Reader not in whitelist", LogType.Info);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at Info level and the method returns whatever
                // characteristicvalue held, normally null.
                LogAnalytics("Error", ex.Message, LogType.Info);
            }

            return characteristicvalue;
        }

        /// <summary>
        /// Inverts the scan record's REXFlag: true when the flag is false.
        /// </summary>
        public static bool GarageReader(ScanRecord scanAction)
        {
            if (scanAction.REXFlag == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The mask 0b111100000 (480) keeps bits 5 to 8. The reader is an elevator reader when only
        /// bit 5 of those is set. For example, 39 &amp; 480 = 32 gives true, while 160 &amp; 480 =
        /// 160 gives false.
        /// </summary>
        public static bool IsElevatorReader(int readerTypeFlag)
        {
            // Pitch dark 
            if ((readerTypeFlag & 0b111100000) == 0b000100000) // BDF_FLAG_ACCESS_CONTROL
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same bits 5 to 8. Any of four garage patterns counts as a garage reader, and
        /// the elevator pattern 0b000100000 does not.
        /// </summary>
        public static bool GarageReader(BleReaderDetails readerDetail)
        {
            // Pitch dark 
            if ((readerDetail.ReaderType & 0b111100000) == 0b010100000) // BDF_FLAG_GARAGE_RAP
            {
                return true;
            }

            // Garage exit reader with toggle sensor
            if ((readerDetail.ReaderType & 0b111100000) == 0b011000000) // BDF_FLAG_GARAGE_RAP_TOGGLE
            {
                return true;
            }
            // Garage LOOP controlled
            if ((readerDetail.ReaderType & 0b111100000) == 0b101000000) // BDF_FLAG_GARAGE_LOOP
            {
                return true;
            }
            // Garage LOOP controlled with toggle sensor
            if ((readerDetail.ReaderType & 0b111100000) == 0b101100000) // BDF_FLAG_GARAGE_LOOP_TOGGLE
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Garage patterns are tested before the elevator pattern. Any value that matches none of
        /// them, such as 0 in bits 5 to 8, maps to ReaderType.Reader.
        /// </summary>
        public static ReaderType GarageReaderType(BleReaderDetails readerDetail)
        {
            if ((readerDetail.ReaderType & 0b111100000) == 0b010100000) // BDF_FLAG_GARAGE_RAP
            {
                return ReaderType.GarageRaPitchDark;
            }

            // Garage exit reader with toggle sensor
            if ((readerDetail.ReaderType & 0b111100000) == 0b011000000) // BDF_FLAG_GARAGE_RAP_TOGGLE
            {
                return ReaderType.GarageRaToggle;
            }
            // Garage LOOP controlled
            if ((readerDetail.ReaderType & 0b111100000) == 0b101000000) // BDF_FLAG_GARAGE_LOOP
            {
                return ReaderType.GarageLoopPitchDark;
            }
            // Garage LOOP controlled with toggle sensor
            if ((readerDetail.ReaderType & 0b111100000) == 0b101100000) // BDF_FLAG_GARAGE_LOOP_TOGGLE
            {
                return ReaderType.GarageLoopToggle;
            }
            // Pitch dark 
            if ((readerDetail.ReaderType & 0b111100000) == 0b000100000) // BDF_FLAG_ACCESS_CONTROL
            {
                return ReaderType.Elevator;
            }


            // Reached when bits 5 to 8 match no known pattern.
            return ReaderType.Reader;
        }

        /// <summary>
        /// True only for the two loop-controlled garage patterns, a subset of what GarageReader
        /// accepts.
        /// </summary>
        public static bool GarageReaderLoopType(BleReaderDetails readerDetail)
        {
            // Garage LOOP controlled
            if ((readerDetail.ReaderType & 0b111100000) == 0b101000000) // BDF_FLAG_GARAGE_LOOP
            {
                return true;
            }
            // Garage LOOP controlled with toggle sensor
            if ((readerDetail.ReaderType & 0b111100000) == 0b101100000) // BDF_FLAG_GARAGE_LOOP_TOGGLE
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsElevatorReader, applied to the reader's stored ReaderType.
        /// </summary>
        public static bool ElevatorReader(BleReaderDetails readerDetail)
        {
            // Pitch dark 
            if ((readerDetail.ReaderType & 0b111100000) == 0b000100000) // BDF_FLAG_ACCESS_CONTROL
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses a different mask, 0b110100000, which keeps bits 5, 7 and 8, and requires all three
        /// to be set.
        /// </summary>
        public static bool IsAutomaticReader(BleReaderDetails readerDetail)
        {
            // For example, 0b111100000 passes, but the loop toggle pattern 0b101100000 ANDs to
            // 0b100100000 and fails.
            if ((readerDetail.ReaderType & 0b110100000) == 0b110100000)
                return true;
            return false;
        }
    }
}
