using Android;
using quabeRa.Base;
using quabeRa.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AndroidHUD;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Java.Interop;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using Microsoft.AppCenter.Crashes;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Fragments;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using Log = Android.Util.Log;
using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;

namespace quabeRa.Helper
{
    /// <summary>
    /// Droid utilities.
    /// </summary>
    public static partial class DroidUtilities
    {
        /// <summary>
        /// Add the failed exit entries.
        /// </summary>
        /// <param name="failedEntryExitDetails">Failed entry exit details.</param>
        public static void AddFailedExitEntries(List<FailedEntryExitDetails> failedEntryExitDetails)
        {
            // Note: this method inputs the list of exit entry which not able to sent for recal service.

            SimpleStorage.SetContext(Android.App.Application.Context);
            // Locker object to handle and prevent two thread concurrency.
            lock (DroidBleService.EntryExitLocker)
            {
                // Get the failed entry exit object from local storage.
                List<FailedEntryExitDetails> failedEntryExitLog = SimpleStorage.EditGroup(Constants.GroupName).Get<List<FailedEntryExitDetails>>(Constants.FailedEntryExitLog, null);
                // No stored log yet: start an empty one so the new entries become the first in it.
                if (failedEntryExitLog == null)
                {
                    // Initialize new failed entry exit.
                    failedEntryExitLog = new List<FailedEntryExitDetails>();
                }
                // Append the failed entry exit.
                failedEntryExitLog.AddRange(failedEntryExitDetails);
                // A failed write is only logged, so the new entries are lost, while the lock keeps
                // the read-append-write from racing another writer.
                try
                {
                    // Assign updated failed exit entry in local.
                    SimpleStorage.EditGroup(Constants.GroupName).Put<List<FailedEntryExitDetails>>(Constants.FailedEntryExitLog, failedEntryExitLog);
                }
                catch (Exception ex)
                {
                    Log.Debug(Constants.Galdarix, "AddFailedExitEntries Error:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Gets the country code.
        /// </summary>
        /// <returns>The country code.</returns>
        /// <param name="context">Context.</param>
        public static string GetCountryCode(Context context)
        {
            // Method gets the counter code.

            TelephonyManager manager = context.GetSystemService(Context.TelephonyService) as TelephonyManager;
            string countryCodeValue = manager.NetworkCountryIso;
            return countryCodeValue;
        }

        /// <summary>
        /// Determines if is low power mode enabled the specified context.
        /// </summary>
        /// <returns><c>true</c> if is low power mode enabled the specified context; otherwise, <c>false</c>.</returns>
        /// <param name="context">Context.</param>
        public static bool IsLowPowerModeEnabled(Context context)
        {
            // Note:  Battery saver preference.

            try
            {
                // Storage needs the application context set before EditGroup can be used from any
                // thread.
                SimpleStorage.SetContext(Android.App.Application.Context);
                List<AppPreferences> appPreferences = SimpleStorage.EditGroup(Constants.GroupName).Get<List<AppPreferences>>(Constants.UserPreferences, new List<AppPreferences>());
                // Gets the battery saver preference from the list.
                AppPreferences objAppPref = appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferenceDetails.BatterySaverMode);

                // A missing preference gives a null Value, which is not equal to 0, so the mode
                // counts as enabled unless it is stored as exactly 0.
                return objAppPref?.Value != 0;
            }
            catch (Exception ex)
            {
                Log.Debug("IsLowPowerModeEnabled", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Determines if is back ground enabled the specified context.
        /// </summary>
        /// <returns><c>true</c> if is back ground enabled the specified context; otherwise, <c>false</c>.</returns>
        /// <param name="context">Context.</param>
        public static bool IsBackGroundEnabled(Context context)
        {
            // Note:  Background Ble Signal preferences .

            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                var appPreferences = SimpleStorage.EditGroup(Constants.GroupName).Get<List<AppPreferences>>(Constants.UserPreferences, new List<AppPreferences>());
                AppPreferences objAppPref = appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferenceDetails.Background);

                // As with the other preferences, an absent entry reads as enabled; only a stored 0
                // turns it off.
                return objAppPref?.Value != 0;
            }
            catch (Exception ex)
            {
                Log.Debug("IsLowPowerModeEnabled", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Determines if is forground enabled the specified context.
        /// </summary>
        /// <returns><c>true</c> if is forground enabled the specified context; otherwise, <c>false</c>.</returns>
        /// <param name="context">Context.</param>
        public static bool IsForgroundEnabled(Context context)
        {
            // Note: This method checks whether Forground preference is enabled or not.

            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                var appPreferences = SimpleStorage.EditGroup(Constants.GroupName).Get<List<AppPreferences>>(Constants.UserPreferences, new List<AppPreferences>());
                AppPreferences objAppPref = appPreferences?.FirstOrDefault(x => x.Id == (int)AppPreferenceDetails.Forground);

                // An absent entry reads as enabled; only a stored 0 turns it off, and any
                // exception reads as disabled.
                return objAppPref?.Value != 0;
            }
            catch (Exception ex)
            {
                LogAnalytics("IsLowPowerModeEnabled", ex.Message, LogType.Exception);
                return false;
            }
        }

        /// <summary>
        /// Gets the bldg isnear user current locaton.
        /// </summary>
        /// <returns>The bldg isnear user current locaton.</returns>
        /// <param name="userLat">User lat.</param>
        /// <param name="userLong">User long.</param>
        /// <param name="buildingLocations">Building locations.</param>
        public static List<int> GetBldgIsnearUserCurrentLocaton(double userLat, double userLong,
            List<BuildingLocations> buildingLocations)
        {
            // Method gets the buildings near to the user current location.

            if (buildingLocations == null) return new List<int>();

            // initialize the empty list object
            var cardHolderLocation = new List<int>();
            foreach (var item in buildingLocations)
            {
                // Initialize the float array object.
                float[] results = new float[1];
                // Get the Distance between the user and buliding location.
                Android.Locations.Location.DistanceBetween(userLat, userLong,
                                       (double)item.Latitude, (double)item.Longitude, results);
                // A radius of zero or less falls back to 500 metres, so a building 499 m away
                // counts as near and one 500 m away does not.
                var maxDistanceFromLocation = item.AndroidRadius <= 0 ? 500 : item.AndroidRadius;
                if (results != null && results[0] < maxDistanceFromLocation)
                {
                    // add the building Id to the list.
                    cardHolderLocation.Add(item.BuildingId);
                }
            }
            return cardHolderLocation;
        }

        /// <summary>
        /// Gets the bldg number isnear user current location.
        /// </summary>
        /// <returns>The bldg number isnear user current location.</returns>
        /// <param name="userLat">User lat.</param>
        /// <param name="userLong">User long.</param>
        /// <param name="buildingLocations">Building locations.</param>
        public static List<string> GetBldgNumberIsnearUserCurrentLocation(double userLat, double userLong,
            List<BuildingLocations> buildingLocations)
        {
            // Method gets the buildings near to the user current location.

            if (buildingLocations == null) return new List<string>();

            // initialize the empty list object
            var cardHolderLocation = new List<string>();
            foreach (var item in buildingLocations)
            {
                // Initialize the float array object.
                float[] results = new float[1];
                // Get the Distance between the user and buliding location.
                Android.Locations.Location.DistanceBetween(userLat, userLong,
                                       (double)item.Latitude, (double)item.Longitude, results);
                var maxDistanceFromLocation = item.AndroidRadius <= 0 ? 500 : item.AndroidRadius;
                if (results != null && results[0] < maxDistanceFromLocation)
                {
                    // add the building Id to the list.
                    cardHolderLocation.Add(item.BuildingNumber);
                }
            }
            return cardHolderLocation;
        }

        /// <summary>
        /// Gets the nearest bldg number.
        /// </summary>
        /// <returns>The nearest bldg number.</returns>
        /// <param name="userLat">User lat.</param>
        /// <param name="userLong">User long.</param>
        public static int GetNearestBldgNumberForUser(double userLat, double userLong)
        {
            //initialize the default bal
            int result = 0;
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                List<BuildingLocations> buildingLocations = SimpleStorage.EditGroup(Constants.GroupName).Get<List<BuildingLocations>>(Constants.BuildingLocations, new List<BuildingLocations>());
                if (buildingLocations == null) return result;

                List<CardHolderBuildingLocation> cardHolderLocation = new List<CardHolderBuildingLocation>();
                foreach (var item in buildingLocations)
                {
                    float[] results = new float[1];
                    CardHolderBuildingLocation objLocation = new CardHolderBuildingLocation();
                    Android.Locations.Location.DistanceBetween(userLat, userLong,
                                       (double)item.Latitude, (double)item.Longitude, results);
                    var maxDistanceFromLocation = item.AndroidRadius <= 0 ? 500 : item.AndroidRadius;
                    if (results != null && results[0] < maxDistanceFromLocation)
                    {
                        objLocation.BuildingId = item.BuildingId;
                        objLocation.LatLongResult = results;
                        cardHolderLocation.Add(objLocation);
                    }
                }

                if (cardHolderLocation != null && cardHolderLocation.Any())
                {
                    // The list is non-empty here, so FirstOrDefault always returns an entry; ties
                    // on distance keep the earlier building in stored order.
                    result = cardHolderLocation.ToList()
                                                .OrderBy(a => a.LatLongResult[0])
                                                .ToList()
                                                .FirstOrDefault().BuildingId;
                }
            }
            catch (Exception ex)
            {
                LogAnalytics("GetNearestBldgNumberForUser", ex.Message, LogType.Exception);
            }
            // Zero means no stored building lies within its radius, or the lookup threw.
            return result;
        }

        /// <summary>
        /// Gets the formatted string.
        /// </summary>
        /// <returns>The formatted string.</returns>
        /// <param name="html">HTML.</param>
        /// <param name="fromHtmlOptions">From html options.</param>
        public static global::Android.Text.ISpanned GetFormattedString(string html,
            global::Android.Text.FromHtmlOptions
             fromHtmlOptions = global::Android.Text.FromHtmlOptions.ModeLegacy)
        {
            // Method gets the formatted string by android version.

            if ((int)Build.VERSION.SdkInt >= 24)
                return global::Android.Text.Html.FromHtml(html, (global::Android.Text.FromHtmlOptions)fromHtmlOptions);
            else
                return AndroidX.Core.Text.HtmlCompat.FromHtml(html, (int)global::Android.Text.FromHtmlOptions.ModeCompact);
        }

        /// <summary>
        /// Opens the phone dialer.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="numberToDial">Number to dial.</param>
        public static void OpenPhoneDialer(this Context context, string numberToDial, Activity activity)
        {
            try
            {
                // A suspended or deactivated account gets a toast instead of the dialer.
                if (ApplicationStartup.IsSuspendedorDeactivated)
                {
                    ApplicationState.CurrentActivity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Android.App.Application.Context, "Your account is no longer active, please contact your authorizer for more information.", ToastLength.Short).Show();
                    });

                }
                else
                {
                    ApplicationStartup.objMainActivity.OpenDialer(context, numberToDial, activity);
                }
            }
            catch (Exception ex)
            {
                LogAnalytics("OpenPhoneDialer", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Starts the dialer.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="numberToDial">Number to dial.</param>
        public static void StartDialer(Context context, string numberToDial)
        {
            try
            {
                var uri = Android.Net.Uri.Parse($"tel:{numberToDial}");
                var intent = new Intent(Intent.ActionDial, uri);
                // NewTask is needed because the context passed in may not be an activity.
                intent.SetFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
            }
        }

        public static void SacnServiceStartOnAppLaunch()
        {
            try
            {
                Task.Run(() =>
                {
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    // With no security token the user is not signed in, so no scanning is started.
                    if (string.IsNullOrWhiteSpace(SimpleStorage.EditGroup(Constants.GroupName).Get<string>(Constants.SecurityToken)))
                    {
                        return;
                    }
                    // Scanning on launch only runs when the foreground preference is on.
                    if (!DroidUtilities.IsForgroundEnabled(Android.App.Application.Context))
                    {
                        return;
                    }
                    if (!IsBleServiceRunning(Android.App.Application.Context))
                    {
                        //Start Ble Service
                        StartBLEService();
                    }
                    else
                    {
                        // If the service already runs, existing timers are reset to the fast
                        // interval rather than recreated.
                        if (DroidBleService.ScanTimer == null)
                        {
                            DroidBleService.InitializeScanTimer();
                        }
                        else
                        {
                            DroidBleService.SetScanTimer(alraVo.Common.Constants.FastScanInterval, -1);
                        }
                        if (DroidBleService.DoorProcessTimer == null)
                        {
                            DroidBleService.InitializeDoorTimer();
                        }
                        else
                        {
                            DroidBleService.SetDoorTimer(alraVo.Common.Constants.FastScanInterval, -1);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error("SacnServiceStartOnAppLaunch", ex.Message);
            }
        }

        public static void SetExactAndAllowWhileIdleCompact(
           this AlarmManager alarmManager, [GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            // SetExactAndAllowWhileIdle exists only from API 23, so older devices fall back to
            // SetExact, which may be deferred in idle.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                // The type argument is not used; both branches always schedule an RtcWakeup alarm.
                alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, triggerAtMillis, operation);
            }
            else
            {
                alarmManager.SetExact(AlarmType.RtcWakeup, triggerAtMillis, operation);
            }
        }

        public static void ScanServiceStopOnBackground()
        {
            Task.Run(() =>
             {
                 try
                 {
                     // Stopping is gated on the same foreground preference that starts scanning on
                     // launch.
                     if (!DroidUtilities.IsForgroundEnabled(Android.App.Application.Context))
                     {
                         return;
                     }
                     SimpleStorage.SetContext(Android.App.Application.Context);
                     if (DroidUtilities.IsBleServiceRunning(Android.App.Application.Context))
                     {
                         // The scanner is stopped before the service so no scan runs without its
                         // host service.
                         DroidBleService.StopBleScanner();
                         DroidUtilities.StopBleService();
                     }
                 }
                 catch (Exception ex)
                 {
                     Log.Error("ScanServiceStopOnBackground", ex.Message);
                 }
             });
        }

        /// <summary>
        /// Froms the html.
        /// </summary>
        /// <returns>The html.</returns>
        /// <param name="html">Html.</param>
        public static global::Android.Text.ISpanned FromHtml(string html)
        {
            // Empty or null input returns null rather than an empty span, so callers must check
            // for null.
            if (string.IsNullOrEmpty(html)) return null;
            if ((int)Build.VERSION.SdkInt >= 24)
                return global::Android.Text.Html.FromHtml(html, global::Android.Text.FromHtmlOptions.ModeLegacy);
            else
                return AndroidX.Core.Text.HtmlCompat.FromHtml(html, 0);
        }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <returns>The URI.</returns>
        /// <param name="activity">Activity.</param>
        /// <param name="file">File.</param>
        public static global::Android.Net.Uri GetUri(Activity activity, Java.IO.File file)
        {
            if (activity == null) return null;
            // API 19 and lower use a plain file URI; later versions use the FileProvider authority
            // declared for the app.
            if ((int)Build.VERSION.SdkInt <= 19)
            {
                return Android.Net.Uri.FromFile(file);
            }
            else
            {
                return FileProvider.GetUriForFile(activity,
                         "com.galdarix.galdarixPresence.fileprovider",
                         file);
            }
        }

        /// <summary>
        /// Hides the current dialog.
        /// </summary>
        /// <param name="activity">Activity.</param>
        public static void HideCurrentDialog(this Activity activity)
        {
            // Method check the activity is null or not, before hide
            // the current dialog.

            if (activity == null) return;
            // Dismissing on a finishing or destroyed activity would touch a dead window, so it is
            // skipped.
            if (activity.IsFinishing || activity.IsDestroyed) return;
            activity.RunOnUiThread(
                    () => AndHUD.Shared.Dismiss(activity));
        }

        /// <summary>
        /// Pendings the intents flag.
        /// </summary>
        /// <returns>The intents flag.</returns>
        public static PendingIntentFlags PendingIntentsFlag()
        {
            // Note: This method returns the immutable PendingIntentFlags.

            return PendingIntentFlags.Immutable;
        }

        /// <summary>
        /// Bles the remote unlock.
        /// </summary>
        /// <returns>The remote unlock.</returns>
        /// <param name="bleReaderDetails">Ble reader details.</param>
        public static async Task BLERemoteUnlock(BleReaderDetails bleReaderDetails)
        {
            // Method will attempt to unlock the door via BLE, not via network

            if (bleReaderDetails == null) return;

            // Note : Delay in 3 seconds because of error 133 and 8 on successive unlatch request.
            if (bleReaderDetails.DoorOpenTime.AddSeconds(3)
                    > DateTime.Now)
                return;
            DroidUtilities.LogAnalytics(@"Ble Gatt callback - BLE RemoteUnlock-Open Door", "Making BLE remote unlock call to open the door.", LogType.Info);
            SimpleStorage.SetContext(Android.App.Application.Context);
            var readerInfo = $"{bleReaderDetails.Description} ({bleReaderDetails.ReaderId})";
            try
            {

                // Only the calendar date is compared, so a reader last found at 23:59 yesterday
                // blocks the unlock at 00:01 today.
                if (DroidBleManager.LastDeviceFoundAt.Date != DateTime.Now.Date)
                {
                    DroidUtilities.LogAnalytics(@"Ble Gatt callback - RemoteUnlock-Open Door", "No Entry found for current date.", LogType.Info);
                    return;
                }

                // Gets the card id.
                var userCardId = SimpleStorage.EditGroup(Constants.GroupName)
                              .Get(Constants.CardID, string.Empty);

                var externalNumber = SimpleStorage.EditGroup(Constants.GroupName)
                                  .Get(Constants.ExternalNumber, string.Empty);

                var firstName = SimpleStorage.EditGroup(Constants.GroupName).Get(Constants.UserFirstName, string.Empty);

                var lastName = SimpleStorage.EditGroup(Constants.GroupName).Get(Constants.UserLastName, string.Empty);
                // A card id that does not parse leaves cardId at 0, and the request is still sent
                // with that value.
                var isValidCard = int.TryParse(userCardId, out int cardId);

                var objUnlatchDoor = new BLERemoteUnlockRequest
                {
                    CardId = cardId,
                    ExternalNumber = externalNumber,
                    LastName = lastName,
                    FirstName = firstName,
                    ReaderDesignator = bleReaderDetails.ReaderDesignator
                };

                // Local connectivity is checked before the slower reachability call, so an offline
                // device returns without awaiting the network.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.LogAnalytics(@"Ble Gatt callback - BLE RemoteUnlock-Open Door", "Network problem identified and Api is not reachable..", LogType.Info);
                    return;
                }
                var isReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!isReachable)
                {
                    DroidUtilities.LogAnalytics(@"Ble Gatt callback - BLE RemoteUnlock-Open Door", "Api not reachable..", LogType.Info);
                    return;
                }
                DroidUtilities.LogAnalytics(@"Ble Gatt callback - RemoteUnlock-Open Door", "Starting api call.", LogType.Info);
                var objUnlatchResponse = ServiceHelper.BLERemoteUnlock(Android.App.Application.Context, objUnlatchDoor);
                if (objUnlatchResponse == null)
                {
                    DroidUtilities.LogAnalytics(@"Ble Gatt callback - BLE RemoteUnlock-Open Door", @"BLERemoteUnlock api response is null.", LogType.Info);
                    return;
                }
                if (objUnlatchResponse.IsSuccess)
                {
                    // Stamping the open time here is what arms the 3-second guard at the top of
                    // this method for this reader.
                    bleReaderDetails.DoorOpenTime = DateTime.Now;
                    DroidUtilities.LogAnalytics(@"Ble Gatt callback - BLE RemoteUnlock-Open Door", @"Remote unlock " + readerInfo, LogType.Info);
                    SimpleStorage.EditGroup(Constants.GroupName).
                       Put(Constants.LastOpenDoor, readerInfo);
                }
                else
                {
                    DroidUtilities.LogAnalytics(@"Ble Gatt callback - BLE RemoteUnlock-Open Door", $@"Something wrong to open {readerInfo} door", LogType.Info);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(@"Ble Gatt callback - BLE RemoteUnlock-Open Door", $@"Something wrong to open {readerInfo} door error message: {ex.Message}", LogType.Exception);
            }
        }

        /// <summary>
        /// Shows the location pop up.
        /// </summary>
        /// <returns>The location pop up.</returns>
        /// <param name="context">Context.</param>
        /// <param name="message">Message.</param>
        public static AlertDialog ShowCustomLocationPopUp(Context context, string message)
        {
            //Initialize the Alert Builder object
            var builder = new AlertDialog.Builder(context);

            //Initialize the local in flater object
            View inflateView = LayoutInflater.FromContext(context)
                               .Inflate(Resource.Layout.dialog_base, null);

            //Set the in flated view
            builder.SetView(inflateView);

            var title = inflateView.FindViewById<TextView>(Resource.Id.tvTitle);
            var description = inflateView.FindViewById<TextView>(Resource.Id.tvDescription);
            Button btnSettings = inflateView.FindViewById<Button>(Resource.Id.btnPrimary);
            Button btnCancel = inflateView.FindViewById<Button>(Resource.Id.btnSecondary);
            OverrideFontsToAvenir(context, AvenirFontSize.Heavy, description);
            AlertDialog alertDialog = builder.Create();

            // In this dialog the primary button is "Ok" and only the secondary button opens
            // location settings.
            btnSettings.Text = "Ok";
            btnCancel.Text = "Settings";
            btnSettings.Click += (sender, e) =>
            {
                DismissAlertDialog(alertDialog);
            };
            btnCancel.Click += (sender, e) =>
            {
                DismissAlertDialog(alertDialog);
                context.StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
            };
            title.Text = EnterpriseHelper.GetTextForCurrentEnterprise(context, Resource.String.Galdarix);
            description.Text = message;
            alertDialog.Show();
            return alertDialog;
        }

        /// <summary>
        /// Shows the permission pop up.
        /// </summary>
        /// <returns>The permission pop up.</returns>
        /// <param name="context">Context.</param>
        /// <param name="message">Message.</param>
        public static AlertDialog ShowCustomPermissionPopUp(Context context, string message)
        {
            //Initialize the Alert Builder object
            var builder = new AlertDialog.Builder(context);

            //Initialize the local in flater object
            View inflateView = LayoutInflater.FromContext(context)
                               .Inflate(Resource.Layout.dialog_base, null);

            //Set the in flated view
            builder.SetView(inflateView);

            var title = inflateView.FindViewById<TextView>(Resource.Id.tvTitle);
            var description = inflateView.FindViewById<TextView>(Resource.Id.tvDescription);
            // Here the primary button cancels and the secondary opens the app's details page in
            // system settings.
            Button btnCancel = inflateView.FindViewById<Button>(Resource.Id.btnPrimary);
            Button btnSettings = inflateView.FindViewById<Button>(Resource.Id.btnSecondary);
            OverrideFontsToAvenir(context, AvenirFontSize.Medium, description);
            AlertDialog alertDialog = builder.Create();

            btnCancel.Text = "Cancel";
            btnSettings.Text = "App Info";
            btnCancel.Click += (sender, e) =>
            {
                DismissAlertDialog(alertDialog);
            };
            btnSettings.Click += (sender, e) =>
            {
                DismissAlertDialog(alertDialog);
                Intent appInfoIntent =
               new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings,
               Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
                context.StartActivity(appInfoIntent);
            };
            title.Text = EnterpriseHelper.GetTextForCurrentEnterprise(context, Resource.String.Galdarix);
            description.Text = message;
            alertDialog.Show();
            return alertDialog;
        }

        /// <summary>
        /// Gets the emergency image name.
        /// </summary>
        /// <returns>The emergency image name.</returns>
        /// <param name="emergencyTypeId">Emergency type identifier.</param>
        public static int GetEmergencyImageName(int emergencyTypeId)
        {
            // Method gets the emergency based on the emergency tye.
            //Default image
            int result = 0;

            // Test alerts are matched before the switch and always use the generic alert icon.
            if (emergencyTypeId == (int)EmergencyType.TestAlert)
            {
                return Resource.Drawable.alert;
            }
            switch ((EmergencyType)emergencyTypeId)
            {

                case EmergencyType.ActiveShooter:
                    result = Resource.Drawable.activeshooter;
                    break;

                case EmergencyType.Fire:
                    result = Resource.Drawable.fire;
                    break;

                case EmergencyType.PowerOutage:
                    result = Resource.Drawable.poweroutage;
                    break;

                case EmergencyType.Weather:
                    result = Resource.Drawable.weather;
                    break;

                case EmergencyType.SuspiciousActivity:
                    result = Resource.Drawable.medical;
                    break;

                case EmergencyType.SuspiciousPackage:
                    result = Resource.Drawable.activitypackage;
                    break;

                case EmergencyType.FacilityIssue:
                    result = Resource.Drawable.facilityissue;
                    break;

                case EmergencyType.EmailOutage:
                    result = Resource.Drawable.emailoutage;
                    break;
                case EmergencyType.OtherEmergency:
                    result = Resource.Drawable.otheremergency;
                    break;
                case EmergencyType.None:
                    break;
            }
            // Zero is returned for None or any type not listed, so callers must treat 0 as no
            // image.
            return result;
        }

        /// <summary>
        /// Sents the additional info.
        /// </summary>
        /// <returns><c>true</c>, if additional info was sented, <c>false</c> otherwise.</returns>
        /// <param name="message">Message.</param>
        /// <param name="imagePath">Image path.</param>
        public static bool SentAdditionalInfo(string message, string imagePath)
        {
            // Method sents a additioanl information of emergency.

            var getEmergencyResponse = new ServiceResponse<EmergencyReportInfoResponse>();
            try
            {
                // Note : The below method to sents the additional info.
                // Send emergency status using WebApi request
                getEmergencyResponse = ServiceHelper.PostEmergencyReportInfo(Android.App.Application.Context, message, imagePath, Guid.NewGuid().ToString());

                // A null response returns false; if the call throws, the response created above is
                // returned as it stands.
                if (getEmergencyResponse == null) return false;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SentAdditionalInfo", ex.Message, LogType.Exception);
            }
            // After success additional info send response value returns success.
            return getEmergencyResponse.IsSuccess;
        }

        /// <summary>
        /// Takes the action after response.
        /// </summary>
        /// <param name="response">Response.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="message">Message.</param>
        /// <param name="imagePath">Image path.</param>
        /// <param name="fragment">Fragment.</param>
        public static void TakeActionAfterResponse(ServiceResponse<EmergencyResponse> response, Activity activity,
            string message, string imagePath, AndroidX.Fragment.App.Fragment fragment = null)
        {
            // Method will take a action after server response.
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                // Assign the emergency response to the local storage.
                SetEmergencyResponceData(Android.App.Application.Context, response, message);

                //Check the emergency live update permission.
                bool emergencyLiveUpdatesPermission =  alraVo.Common.Utilities.EmergencyLiveUpdatesPermission(response.Data.EnableLiveUpdates, alraVo.Common.EmergencyLiveUpdatePermission.OnlyPhoneApp);

                SimpleStorage.EditGroup(Constants.GroupName).Put(Constants.IsTwoWayCommunication, emergencyLiveUpdatesPermission);
                bool isIC = SimpleStorage.EditGroup(Constants.GroupName).Get(Constants.IsIC, false);
                var emergencyResponse = response.Data;
                // Additional info is only sent when the emergency was just initiated; otherwise
                // the step counts as done.
                var isAdditional = emergencyResponse.IsEmergencyInitiated ? SentAdditionalInfo(message, imagePath) : true;

                //Hide current dialog
                DroidUtilities.HideCurrentDialog(activity);

                switch (emergencyResponse.Status)
                {
                    case EmergencyStatus.Normal:

                        // Note: In normal case need to check whether phone app approval is needed or not
                        // if needed redirect to emergency approval page else need to navigate to
                        // emergency response page.  

                        if (emergencyResponse.IsIcApprovalRequired && isIC)
                        {
                            StartActivity(Android.App.Application.Context, typeof(EmergencyReportApproval));
                            break;
                        }

                        if (isAdditional)
                        {
                            // A new emergency waiting for approval shows a notice; otherwise an
                            // initiate fragment moves on to the response page.
                            if (emergencyResponse.IsEmergencyInitiated && emergencyResponse.IsIcApprovalRequired)
                            {
                                activity.RunOnUiThread(delegate
                                {
                                    //Show the approval true message.
                                    EmergencyActivity.ShowAlert(activity, EnterpriseHelper.GetTextForCurrentEnterprise(activity, Resource.String.Galdarix), "Action will be taken and you will be notified.");
                                });
                            }
                            else if (fragment != null)
                            {
                                //Navigate to emergency response page
                                (fragment as EmergencyInitiateFragment)?.SentEmergency();
                            }
                        }
                        break;

                    // Active shooter mode opens its own activity only after additional info
                    // succeeded or was not needed.
                    case EmergencyStatus.ActiveShooterMode:
                        if (isAdditional)
                        {
                            //Navigate to the active shooter activity
                            StartActivity(Android.App.Application.Context, typeof(ActiveShooterActivity));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("TakeActionAfterResponse", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Gets the notification resolved title.
        /// </summary>
        /// <returns>The notification resolved title.</returns>
        /// <param name="emergencyDetails">Emergency details.</param>
        /// <param name="activity">Activity.</param>
        public static string GetNotificationResolvedTitle(quabeRa.Model.EmergencyDetails emergencyDetails, Activity activity)
        {
            string result = string.Empty;
            try
            {
                // With no details the app's enterprise title is used instead of a resolved title.
                if (emergencyDetails == null)
                {
                    return result = EnterpriseHelper.GetTextForCurrentEnterprise(activity, Resource.String.Galdarix);
                }
                // The result comes only from the title text; an unlisted type or None yields an
                // empty string.
                result = GetNotificationTitleText((EmergencyType)emergencyDetails.EmergencyType);
                GetEmergencyName(emergencyDetails.EmergencyType);
                EnterpriseHelper.GetTextForCurrentEnterprise(activity, Resource.String.Galdarix);
            }
            catch (Exception ex)
            {
                // On error the enterprise app title is returned so the notification is never left
                // untitled.
                result = EnterpriseHelper.GetTextForCurrentEnterprise(activity, Resource.String.Galdarix);
                DroidUtilities.LogAnalytics("GetNotificationResolvedTitle", ex.Message, LogType.Exception);
            }
            return result;
        }

        /// <summary>
        /// Gets the notification title text.
        /// </summary>
        /// <returns>The notification title text.</returns>
        /// <param name="emcType">Emc type.</param>
        public static string GetNotificationTitleText(EmergencyType emcType)
        {
            // Method gets the notification title

            string result = string.Empty;

            switch (emcType)
            {
                case EmergencyType.ActiveShooter:
                    result = "Active Shooter Alert Resolved";
                    break;

                case EmergencyType.Fire:
                    result = "Fire Alert Resolved";
                    break;

                case EmergencyType.OtherEmergency:
                    result = "Emergency Resolved";
                    break;
                case EmergencyType.PowerOutage:
                    result = "Power Outage Resolved";
                    break;

                case EmergencyType.FacilityIssue:
                    result = "Faciity Issue Resolved";
                    break;

                case EmergencyType.EmailOutage:
                    result = "Network/Email Outage Resolved";
                    break;

                case EmergencyType.SuspiciousActivity:
                    result = "Suspicious Activity Alert Resolved";
                    break;

                case EmergencyType.SuspiciousPackage:
                    result = "Suspicious Package Alert Resolved";
                    break;

                case EmergencyType.Weather:
                    result = "Weather Alert Resolved";
                    break;
                case EmergencyType.None:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gets the emergency resolved message.
        /// </summary>
        /// <returns>The emergency resolved message.</returns>
        /// <param name="emcType">Emc type.</param>
        public static string GetEmergencyResolvedMessage(this int emcType)
        {
            // Method gets the emergency resolved text
            string message = string.Empty;

            try
            {
                // Unlisted type values leave the message empty; only None and exceptions give the
                // exit-mode text.
                switch ((EmergencyType)emcType)
                {
                    case EmergencyType.ActiveShooter:
                        message = "The shooter incident has been resolved. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.Fire:
                        message = "The fire incident has been resolved. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.OtherEmergency:
                        message = "The emergency is resolved now. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.PowerOutage:
                        message = "The Power Outage situation has been resolved. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.FacilityIssue:
                        message = "The Facility Issue has been resolved. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.EmailOutage:
                        message = "The Network / Email Outage has been resolved. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.SuspiciousActivity:
                        message = "The Suspicious Activity situation reported is now resolved. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.SuspiciousPackage:
                        message = "The Suspicious Package situation reported is now resolved. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.Weather:
                        message = "The Weather condition is now clear. You may resume normal activities. Thank you for your cooperation.";
                        break;

                    case EmergencyType.None:
                        message = "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode.";
                        break;
                }
            }
            catch (Exception ex)
            {
                message = "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode.";
                DroidUtilities.LogAnalytics("GetEmergencyResolvedMessage", ex.Message, LogType.Exception);
            }
            return message;
        }

        /// <summary>
        /// Gets the emergency intiate default message.
        /// </summary>
        /// <returns>The emergency intiate default message.</returns>
        /// <param name="emcType">Emc type.</param>
        public static string GetEmergencyIntiateDefaultMessage(int emcType)
        {
            // Method gets the emergency resolved text
            string message = string.Empty;
            // This read sits outside the try, so a storage failure here is not caught by the
            // fallback below.
            var emergencyItemList = SimpleStorage.EditGroup(Constants.GroupName).Get<List<quabeRa.Adapters.EmergencyItems>>(Constants.EmergencyList, null);

            try
            {
                // A missing list or a type not in it throws here and falls back to the
                // resolved-emergency text.
                message = emergencyItemList.FirstOrDefault(a => a.EmergencyTypeId == emcType).Message;

            }
            catch (Exception ex)
            {
                message = "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode.";
                DroidUtilities.LogAnalytics("GetEmergencyResolvedMessage", ex.Message, LogType.Exception);
            }
            return message;
        }
    }
}
