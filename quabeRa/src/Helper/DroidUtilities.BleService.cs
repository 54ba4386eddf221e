using Android.Bluetooth.LE;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using AndroidX.AppCompat.App;
using Java.Lang;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using Microsoft.AppCenter.Crashes;
using alraVo.Common;
using quabeRa.BroadcastReceivers;
using quabeRa.Fragments;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using AndroidX.Core.App;

/// <summary>
/// 
/// Helpers
/// </summary>
namespace quabeRa.Helper
{
    public static partial class DroidUtilities
    {
        #region --Public Methods--
        /// <summary>
        /// Unregister BluetoothReceiver
        /// </summary>
        /// <param name="context"></param>
        /// <param name="bluetoothStatusReceiver"></param>
        public static void UnRegisterBluetoothReceiver(Context context, BluetoothStatusReceiver bluetoothStatusReceiver)
        {
            try
            {
                // UnregisterReceiver throws for a receiver that was never registered; that case
                // ends in the catch below, where it is only logged.
                if (bluetoothStatusReceiver != null && context != null)
                {
                    context.UnregisterReceiver(bluetoothStatusReceiver);
                    bluetoothStatusReceiver = null;
                }
            }
            catch (System.Exception ex)
            {
                LogAnalytics("RegisterBluetoothReceiver", ex.Message, LogType.Exception);

            }
        }

        /// <summary>
        /// Starts the BLE service
        /// </summary>
        public static void StartBLEService()
        {
            // Non-BLE users never start the service.
            if (!IsNonBLEUser())
            {
                // Without location permission, BLE scanning is not started from the background,
                // while in the foreground the service is started without this check.
                if (!ApplicationStartup.IsApplicationInTheForeground)
                {

                    if (!PermissionHelper.HasLocationPermission())
                        return;
                }
                ApplicationStartup.bLEHelper.StartBLEService();
            }
        }

        /// <summary>
        /// Updates the public key.
        /// </summary>
        public static void UpdatePublicKey()
        {
            // Runs off the caller's thread; every failure is only logged, so callers get no signal
            // of success.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    SimpleStorage.SetContext(global::Android.App.Application.Context);

                    var isValidated= SimpleStorage.EditGroup("MkMobileStorage").Get("IsValidated", false);
                    var isRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get("IsRegistered", false);
                    var token = SimpleStorage.EditGroup("MkMobileStorage").Get("SecurityToken", string.Empty);
                    // The key is sent only for a validated, registered user with a non-blank
                    // security token.
                    if (!isValidated || !isRegistered || string.IsNullOrWhiteSpace(token))
                    {
                        LogAnalytics("UpdatePublicKey", $"We are not prcessing request isValidated:{isValidated}, isRegistered:{isRegistered} ", LogType.Info);
                        return;
                    }
                    // No network or an unreachable site skips the update silently, with no retry
                    // here.
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        return;
                    }
                    bool isHomeApiReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                    if (!isHomeApiReachable)
                    {                        
                        return;
                    }
                    UpdatePKOCRequest request = new UpdatePKOCRequest
                    {
                        PKOC = DroidUtilities.GetPKOC()
                    };
                    var response = ServiceHelper.UpdatePKOCRequest(global::Android.App.Application.Context, request, true);
                    // A null response is neither logged nor treated as failure; only an explicit
                    // IsSuccess of false is logged.
                    if (response?.IsSuccess == false)
                    {
                        LogAnalytics("DroidUtlities:UpdatePublicKey", response?.Message, LogType.Info);
                    }
                }
                catch (System.Exception ex)
                {
                    LogAnalytics("DroidUtlities:UpdatePublicKey", ex.Message, LogType.Exception);
                    return;
                }
            });
        }

        /// <summary>
        /// Stops the ble service.
        /// </summary>
        public static void StopBleService()
        {
            try
            {
                // The lock keeps the running check and the stop together, so two callers do not
                // act on the same check.
                lock (_lockObject)
                {

                    if (IsBleServiceRunning(global::Android.App.Application.Context))
                    {
                        LogAnalytics("StopBleService", "Stopped by me", LogType.Info);
                        global::Android.App.Application.Context.StopService(new Intent(global::Android.App.Application.Context, typeof(DroidBleService)));

                    }
                }
            }
            catch (System.Exception ex)
            {
                LogAnalytics("StopBleService", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Set Non-Ble Building details
        /// </summary>
        /// <param name="context">Application Context</param>
        /// <param name="buildingLocations">Buildings locations</param>
        /// <returns>Returns building details</returns>
        public static List<BuildingLocations> SetNonBleBuildingDetails(Context context, List<BuildingLocation> buildingLocations)
        {
            SimpleStorage.SetContext(context);
            List<BuildingLocations> nonBLEBuildings = new List<BuildingLocations>();
            try
            {
                // A null list throws here and is caught, so an empty list is still stored and
                // returned; on a failure partway through, the entries built so far are saved.
                foreach (BuildingLocation buildingLocation in buildingLocations)
                {
                    nonBLEBuildings.Add(new BuildingLocations
                    {
                        BuildingId = buildingLocation.BuildingId,
                        Latitude = buildingLocation.Latitude,
                        AndroidRadius = buildingLocation.AndroidRadius,
                        Longitude = buildingLocation.Longitude,
                        BuildingNumber = buildingLocation.BuildingNumber,
                        EmergencyNo = buildingLocation.EmergencyNumber
                    });
                }

            }
            catch (System.Exception ex)
            {
                Log.Debug("SetNonBleBuildingDetails", ex.Message);
            }
            // Overwrites the whole stored non-BLE building list with this result.
            SimpleStorage.EditGroup("MkMobileStorage").Put<List<BuildingLocations>>("NonBleBuildingDetails", nonBLEBuildings);
            return nonBLEBuildings;
        }

        /// <summary>
        /// True when the reader's config type marks an overlay reader.
        /// </summary>
        public static bool IsConfigReaderTypeOverlay(this int configType)
        {
            return CommonHelper.IsConfigReaderTypeOverlay(configType);
        }

        /// <summary>
        /// Gets all the available readers for remote unlock
        /// </summary>
        /// <returns>Returns readers</returns>
        public static List<BleReaderDetails> GetAllDoorsForRemoteUnlock()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            // The stored lists are returned, so a missing key gives an empty list.
            List<BleReaderDetails> lstbleReaderDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("BleReaderDetailsList", new List<BleReaderDetails>());
            List<BleReaderDetails> lstNonBleReaderDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("NonBleReaders", new List<BleReaderDetails>());

            // Only non-BLE readers with remote unlock enabled are kept, and overlay-type readers
            // are left out.
            lstNonBleReaderDetails = lstNonBleReaderDetails?.FindAll(x => x.IsRemoteUnlock && !x.ConfigType.IsConfigReaderTypeOverlay());
            lstNonBleReaderDetails = lstNonBleReaderDetails?.FindAll(x => x.IsRemoteUnlock);

            if (lstbleReaderDetails == null)
            {
                lstbleReaderDetails = new List<BleReaderDetails>();
            }
            if (lstNonBleReaderDetails != null && lstNonBleReaderDetails.Count > 0)
            {
                // BLE readers come first, then non-BLE readers; duplicates are not removed.
                lstbleReaderDetails.AddRange(lstNonBleReaderDetails);
            }
            return lstbleReaderDetails;
        }

        /// <summary>
        /// Gets all the available buildings for remote unlock
        /// </summary>
        /// <returns>Returns buildings</returns>
        public static List<BuildingLocations> GetAllBuildingForRemoteUnlock()
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            List<BuildingLocations> buildingToReturn = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingLocations", new List<BuildingLocations>());
            List<BuildingLocations> nonBLEBuildings = SimpleStorage.EditGroup("MkMobileStorage").Get("NonBleBuildingDetails", new List<BuildingLocations>());

            if (buildingToReturn == null)
            {
                buildingToReturn = new List<BuildingLocations>();
            }
            if (nonBLEBuildings != null && nonBLEBuildings.Count > 0)
            {
                // A non-BLE building is added only if its BuildingId is not already in the stored
                // list, so the stored entry wins on a clash.
                List<BuildingLocations> filteredBuilding = nonBLEBuildings.FindAll(x => !buildingToReturn.Select(y => y.BuildingId).Contains(x.BuildingId));
                if (filteredBuilding != null && filteredBuilding.Any())
                {
                    buildingToReturn.AddRange(filteredBuilding);
                }
            }
            return buildingToReturn;
        }

        /// <summary>
        /// Sets the Pill Gothic font on the given view
        /// </summary>
        /// <param name="context"></param>
        /// <param name="v"></param>
        public static void OverrideFonts(Context context, FontNameEnum fontName, View v)
        {
            // Medium is the fallback when fontName matches no case.
            Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/PillGothic600mg-Medium.otf");
            switch (fontName)
            {
                case FontNameEnum.Light:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/PillGothic600mg-Light.otf");
                    break;
                case FontNameEnum.Medium:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/PillGothic600mg-Medium.otf");
                    break;
                case FontNameEnum.Regular:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/PillGothic600mg-Regular.otf");
                    break;
                default:
                    Log.Debug("Information", "No opetion exist.");
                    break;
            }
            // Any TextView, including its subclasses, gets the font; other views are left
            // unchanged.
            if (v is TextView)
            {
                ((TextView)v).Typeface = tf;
            }
            else if (v is EditText)
            {
                ((EditText)v).Typeface = tf;
            }
            else if (v is CheckBox)
            {
                ((CheckBox)v).Typeface = tf;
            }
            else if (v is Button)
            {
                ((Button)v).Typeface = tf;
            }
        }

        /// <summary>
        /// Sets the font to Avenir for currently visible activity
        /// </summary>
        public static void OverrideFontsToAvenir(Context context, AvenirFontSize fontSize, View v)
        {
            // Avenir Medium is the fallback when fontSize matches no case.
            Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/Avenir-Medium.otf");
            switch (fontSize)
            {
                case AvenirFontSize.Black:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-Black.otf");
                    break;
                case AvenirFontSize.BlackItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-BlackItalic.otf");
                    break;
                case AvenirFontSize.Bold:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-Bold.otf");
                    break;
                case AvenirFontSize.BoldItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-BoldItalic.otf");
                    break;
                case AvenirFontSize.ExtraBold:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-ExtraBold.otf");
                    break;
                case AvenirFontSize.ExtraBoldItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-ExtraBoldItalic.otf");
                    break;
                case AvenirFontSize.ExtraLight:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-ExtraLight.otf");
                    break;
                case AvenirFontSize.ExtraLightItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-ExtraLightItalic.otf");
                    break;
                case AvenirFontSize.Light:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-Light.otf");
                    break;
                case AvenirFontSize.LightItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-LightItalic.otf");
                    break;
                case AvenirFontSize.Medium:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Avenir-Medium.otf");
                    break;
                case AvenirFontSize.MediumItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-MediumItalic.otf");
                    break;
                case AvenirFontSize.Regular:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-Regular.otf");
                    break;
                case AvenirFontSize.RegularItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-RegularItalic.otf");
                    break;
                case AvenirFontSize.SemiBold:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-SemiBold.otf");
                    break;
                case AvenirFontSize.SemiBoldItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-SemiBoldItalic.otf");
                    break;
                case AvenirFontSize.Thin:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-Thin.otf");
                    break;
                case AvenirFontSize.ThinItalic:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Metropolis-ThinItalic.otf");
                    break;
                case AvenirFontSize.Heavy:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Avenir-Heavy.otf");
                    break;
                case AvenirFontSize.Book:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/AvenirLTStd-Book.otf");
                    break;
                case AvenirFontSize.Roman:
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/AvenirLTStd-Roman.otf");
                    break;
                default:
                    Log.Debug("Information", "No opetion exist.");
                    break;
            }

            if (v is TextView)
            {
                ((TextView)v).Typeface = tf;
            }
            else if (v is EditText)
            {
                ((EditText)v).Typeface = tf;
            }
            else if (v is CheckBox)
            {
                ((CheckBox)v).Typeface = tf;
            }
            else if (v is Button)
            {
                ((Button)v).Typeface = tf;
            }
        }

        /// <summary>
        /// Gets,the image bitmap from URL.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="strurl">The string url.</param>
        /// <returns></returns>
        public static async Task GetImageBitmapFromUrl(Context context, string strurl)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    byte[] imageBytes = await webClient.DownloadDataTaskAsync(strurl);

                    if (imageBytes != null)
                    {
                        string documentsPath = System.Environment.GetFolderPath
                        (System.Environment.SpecialFolder.Personal);

                        // Every download overwrites the same file name, so only the latest profile
                        // image is kept.
                        string localFilename = System.IO.Path.Combine(documentsPath, "ProfileImage.png");
                        SimpleStorage.SetContext(context);
                        //This lock is obtained on a single static object
                        //This ensures that only a single thread is writing to the file at any single time
                        lock (LockObject)
                        {
                            // Writing the file and storing its path happen under one lock, so the
                            // stored path never points to a half-written file from a concurrent
                            // call.
                            File.WriteAllBytes(localFilename, imageBytes);

                            SimpleStorage.EditGroup("MkMobileStorage").Put<string>("FilePath", localFilename);
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Download or write failures are only logged; the previously stored path stays in
                // place.
                Log.Debug("Error", ex.Message);
            }
        }
        #endregion

        #region --Public Methods--
        /// <summary>
        /// Show Local Notification
        /// </summary>
        public static void ShowLocalNotification(string description)
        {
            // Shown only when DroidBleService.showLogs is set; otherwise the call does nothing.
            if (DroidBleService.showLogs)
            {
                NotificationHelper notificationHelper = new NotificationHelper(global::Android.App.Application.Context);
                notificationHelper.ShowNotification(new NotificationEntity
                {
                    ContentTitle = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.app_name),
                    ContentText = description,
                    BigText = description,
                    NotificationDefaults = global::Android.App.NotificationDefaults.Sound,
                    SmallIcon = Resource.Drawable.mkNotificationIcon,
                });
            }
        }

        #region Notification
        /// <summary>
        /// Notifies user about BT scan failure, when a user keeps their BT off all the time while using the App
        /// </summary>
        public static void NotifyUserAboutBTScanFailure()
        {
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);

                // The first failure shows the Bluetooth-off notification (id 1001) with a restart
                // action and returns; later calls can only show the scan-failure notice (id 1002).
                if (!DroidBleService.IsUserNotifiedToBTRestart)
                {
                    // The flag is persisted as well as kept in memory, so the stored state follows
                    // the in-memory state.
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("NotifyUserAboutBTRestart", true);
                    DroidBleService.IsUserNotifiedToBTRestart = true;
                    ShowAppLocalNotification(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.BTOff), true, 1001);
                    return;
                }
                // The scan-failure notice is shown at most once until ResetBTScanFailure clears
                // IsUserNotified.
                if (DroidBleService.IsBTdisabledEnabled && !DroidBleService.IsUserNotified)
                {
                    ShowAppLocalNotification(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.BLEScanningFailure), false, 1002);
                    SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("BLEScanFailure", true);
                    DroidBleService.IsUserNotified = true;
                }
                else
                {
                    LogAnalytics("NotifyUserAboutBTScanFailure", "User has been notified to re-start BT", LogType.Info);
                }
            }
            catch (System.Exception ex)
            {
                LogAnalytics("NotifyUserAboutBTScanFailure", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Reset the failure status of BT scan
        /// </summary>
        public static void ResetBTScanFailure()
        {
            try
            {
                // Returns early when neither notice was shown, so no background work is queued
                // when there is nothing to clear.
                if (!DroidBleService.IsUserNotifiedToBTRestart && !DroidBleService.IsUserNotified)
                {
                    return;
                }
                if (DroidBleService.IsUserNotified || DroidBleService.IsUserNotifiedToBTRestart)
                {
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        try
                        {
                            // The in-memory flags are cleared before the stored ones, so
                            // NotifyUserAboutBTScanFailure sees the reset even if writing to
                            // storage fails.
                            DroidBleService.IsBTdisabledEnabled = false;
                            DroidBleService.IsUserNotified = false;
                            DroidBleService.IsUserNotifiedToBTRestart = false;
                            SimpleStorage.SetContext(global::Android.App.Application.Context);
                            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("BLEScanFailure", false);
                            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsBTDisabled", false);
                            SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("NotifyUserAboutBTRestart", false);
                        }
                        catch (System.Exception ex)
                        {
                            LogAnalytics("ResetBTScanFailure", ex.Message, LogType.Exception);
                        }

                    });
                }
            }
            catch (System.Exception ex)
            {
                LogAnalytics("ResetBTScanFailure", ex.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Shows App local notification
        /// </summary>
        /// <param name="description">Notification description</param>
        /// <param name="isBTRestart">Flag whether to show a button to restart BT or not</param>
        /// <param name="notificationId">Notification Id</param>
        public static void ShowAppLocalNotification(string description, bool isBTRestart, int notificationId)
        {

            try
            {
                NotificationHelper notificationHelper = new NotificationHelper(global::Android.App.Application.Context);

                NotificationEntity notificationEntity = new NotificationEntity
                {
                    Id = notificationId,
                    ContentTitle = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.app_name),
                    ContentText = description,
                    BigText = description,
                    IsAutoCancel = true,
                    NotificationDefaults = global::Android.App.NotificationDefaults.Sound,
                    SmallIcon = Resource.Drawable.mkNotificationIcon,
                    Actions = isBTRestart ? new List<NotificationCompat.Action>() { buildEnableDisableBT(notificationId) } : null
                };
                notificationHelper.ShowNotification(notificationEntity);
            }
            catch (System.Exception ex)
            {
                LogAnalytics("ShowAppLocalNotification", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Builds the restart bt action
        /// </summary>
        /// <param name="id">Notification Id</param>
        /// <returns>Notificaiton Action</returns>
        private static NotificationCompat.Action buildEnableDisableBT(int id)
        {
            Intent intent = new Intent(global::Android.App.Application.Context, typeof(BTRestartReceiver));
            intent.SetAction("BTRestart");
            intent.PutExtra("id", id);
            global::Android.App.PendingIntent pendingIntent;
            // On API 31 and above, every PendingIntent must declare whether it is mutable, so the
            // flag from PendingIntentsFlag is added there.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 31)
            {
                // Request code 0 plus UpdateCurrent makes every restart action share one
                // PendingIntent, so the "id" extra always holds the most recent notification id.
                pendingIntent = global::Android.App.PendingIntent.GetBroadcast(global::Android.App.Application.Context, 0, intent,
                                                                        global::Android.App.PendingIntentFlags.UpdateCurrent | PendingIntentsFlag());
            }
            else
            {
                pendingIntent = global::Android.App.PendingIntent.GetBroadcast(global::Android.App.Application.Context, 0, intent,
                                                                     global::Android.App.PendingIntentFlags.UpdateCurrent);
            }

            var restart = global::Android.App.Application.Context.GetText(Resource.String.Restart);
            NotificationCompat.Action action = new NotificationCompat.Action.Builder(Resource.Drawable.run, restart, pendingIntent).Build();
            return action;
        }



        public static void ShowLocalNotification1(string description)
        {
        }

        #endregion

        /// <summary>
        /// Gets,the circle bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <returns></returns>
        public static Bitmap GetCircleBitmap(Bitmap bitmap)
        {
            // The output is 8 pixels larger in each dimension, which leaves a 4-pixel margin; for
            // example a 100x80 input gives a 108x88 output, radius 40 and centre (54, 44).
            int width = bitmap.Width;
            int height = bitmap.Height;
            var radius = System.Math.Min(height / 2, width / 2);
            Bitmap output = Bitmap.CreateBitmap(width + 8, height + 8, Bitmap.Config.Argb8888);
            Paint paint = new Paint();
            paint.AntiAlias = true;
            Canvas canvas = new Canvas(output);
            // The canvas starts fully transparent, so everything outside the circle stays clear.
            canvas.DrawARGB(0, 0, 0, 0);
            paint.SetStyle(Paint.Style.Fill);
            canvas.DrawCircle(width / 2 + 4, height / 2 + 4, radius, paint);
            // SrcIn keeps the bitmap pixels only where the circle was drawn, which crops the image
            // to the circle.
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            canvas.DrawBitmap(bitmap, 4, 4, paint);
            // The transfer mode is removed after the crop so the Paint does not keep SrcIn.
            paint.SetXfermode(null);
            return output;
        }
        #endregion

        /// <summary>
        /// Show Progress dialog at UI thread
        /// </summary>
        /// <param name="activity"></param>
        public static void ShowLoading(this Android.App.Activity activity, TimeSpan timeSpan, string messageText = null)
        {
            if (activity == null)
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
                try
                {
                    // A blank or missing message falls back to "Loading...", and the HUD is shown
                    // on the UI thread because AndHUD works with the activity's views.
                    AndHUD.Shared.Show(activity, string.IsNullOrWhiteSpace(messageText) ? "Loading..." : messageText, -1,
                   MaskType.Black, timeSpan);
                }
                catch (System.Exception ex)
                {
                    LogAnalytics("ShowLoading", ex.Message, LogType.Exception);
                }
            });
        }

        #region-- Beacon Type

        /// <summary>
        /// Specifies the type of beacon
        /// </summary>
        public enum BeaconType
        {
            IBeacon,
            Eddystone,
            OverlayGarageBeacon,
            DontHaveAccess,
            NotABeaconOrEddystone,
            /// <summary>
            /// An authorised Eddystone beacon, as ScanEddystone with beacon details reports it.
            /// </summary>
            HaveAccess = Eddystone
        }
        /// <summary>
        /// Scan data
        /// </summary>
        /// <param name="scanAdv"></param>
        /// <param name="rssi"></param>
        public static BeaconType ScanDataPresence(byte[] scanAdv, int rssi)
        {
            // Returns NotABeaconOrEddystone unless the advertisement holds the presence UUID and
            // an authorised major/minor pair; a garage UUID only records its RSSI and still
            // returns NotABeaconOrEddystone.
            bool isApple = false;
            BeaconType isPresenceBeacon = BeaconType.NotABeaconOrEddystone;
            try
            {
                int startByte;
                // The iBeacon prefix can sit at different offsets, so offsets 2 to 5 are tried;
                // when none match, startByte ends at 6 and isApple stays false.
                for (startByte = 2; startByte <= 5; startByte++)
                {
                    // Byte 0x02 followed by length 0x15 marks iBeacon data; a too-short
                    // advertisement raises an index exception, which the catch below turns into
                    // NotABeaconOrEddystone.
                    if ((scanAdv[startByte + 2] & 0xff) == 0x02 && //Identifies an iBeacon
                       (scanAdv[startByte + 3] & 0xff) == 0x15)
                    { //Identifies correct data length
                        isApple = true;
                        break;
                    }
                }
                if (isApple)
                {
                    //Convert to hex String
                    byte[] uuidBytes = new byte[16];
                    // The 16 UUID bytes follow the two marker bytes, so they start at startByte +
                    // 4 and end at startByte + 19.
                    System.Array.Copy(scanAdv, startByte + 4, uuidBytes, 0, 16);
                    char[] hexArray = "0123456789ABCDEF".ToCharArray();
                    var hexUUID = bytesToHex(uuidBytes, hexArray);

                    // XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX
                    string iBeaconUUID = hexUUID.Substring(0, 8) + "-" +
                                         hexUUID.Substring(8, 4) + "-" +
                                         hexUUID.Substring(12, 4) + "-" +
                                         hexUUID.Substring(16, 4) + "-" +
                                         hexUUID.Substring(20, 12);
                    // The comparison is case sensitive and bytesToHex emits upper-case digits, so
                    // the constant has to be in upper case with dashes to match.
                    if (!string.IsNullOrEmpty(iBeaconUUID) && iBeaconUUID.Equals(Constants.PresenceBeaconUUID))
                    {
                        // Major and minor are big-endian two-byte values right after the UUID; for
                        // example bytes 0x01, 0x02 give major 1 * 256 + 2 = 258.
                        int major = (scanAdv[startByte + 20] & 0xff) * 0x100 + (scanAdv[startByte + 21] & 0xff);
                        int minor = (scanAdv[startByte + 22] & 0xff) * 0x100 + (scanAdv[startByte + 23] & 0xff);
                        SimpleStorage.SetContext(global::Android.App.Application.Context);
                        List<BeaconDescription> lsatAuthroizedBeacons = DroidBleService.AuthorizedBeacons;
                        // Major fills the high 16 bits and minor the low 16 bits, so major 1 and
                        // minor 2 give 65538; this key must match VObjectID in the authorised
                        // list.
                        uint VObjectId = ((((uint)major << 16) | (uint)minor));
                        if (!lsatAuthroizedBeacons.Exists(x => x.VObjectID == VObjectId))
                        {
                            // Unauthorised beacons return before ProcessBeacon, so they never
                            // reach the stored BeaconList.
                            return BeaconType.DontHaveAccess;
                        }
                        isPresenceBeacon = BeaconType.IBeacon;
                        ProcessBeacon(rssi, major, minor);

                    }
                    else
                    {//is garage beacon

                        // Any iBeacon whose UUID is not the presence UUID is treated as a possible
                        // garage beacon; its RSSI is kept only when the UUID is listed in
                        // GarageBeaconUUID.
                        isApple = false;
                        if (DroidBleService.GarageBeaconUUID != null && DroidBleService.GarageBeaconUUID.Contains(iBeaconUUID))
                        {
                            DroidBleService.GarageBeaconRssi = rssi;
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                isPresenceBeacon = BeaconType.NotABeaconOrEddystone;
                Log.Debug(Tag, "--ScanDataPresence--" + ex.Message);
            }
            return isPresenceBeacon;
        }

        /// <summary>
        /// Scans the eddystone.
        /// </summary>
        public static BeaconType ScanEddystone(byte[] scanAdv, int rssi)
        {
            // Returns NotABeaconOrEddystone for non-Eddystone data and for any parse failure,
            // because the catch below resets the result.
            BeaconType isEddyStone = BeaconType.NotABeaconOrEddystone;
            try
            {
                char[] hexArray = "0123456789ABCDEF".ToCharArray();
                byte[] temp = new byte[2];
                // Bytes 5 and 6 must hold the Eddystone service id; bytesToHex gives upper case,
                // so it is lowered before comparing with "aafe".
                System.Array.Copy(scanAdv, 5, temp, 0, 2);
                if (bytesToHex(temp, hexArray).ToLower(CultureInfo.InvariantCulture) == "aafe")
                {
                    temp = new byte[4];
                    // Four bytes from offset 25 are read as the beacon id; an advertisement
                    // shorter than 29 bytes throws and ends up as NotABeaconOrEddystone.
                    System.Array.Copy(scanAdv, 25, temp, 0, 4);
                    // The hex text is passed to Convert.ToInt32, and the four bytes of that
                    // integer are split into two ushorts in the platform's byte order.
                    byte[] b = BitConverter.GetBytes(Convert.ToInt32(bytesToHex(temp, hexArray)));
                    ushort Minor = 0;
                    ushort Major = 0;
                    if (b.Length != 0)
                    {
                        // With little-endian byte order the low two bytes become Minor and the
                        // next two become Major.
                        Minor = BitConverter.ToUInt16(b, 0);
                    }
                    if (b.Length > 2)
                    {
                        Major = BitConverter.ToUInt16(b, 2);
                    }
                    SimpleStorage.SetContext(global::Android.App.Application.Context);
                    List<BeaconDescription> lsatAuthroizedBeacons = DroidBleService.AuthorizedBeacons;
                    // Same key layout as the iBeacon path: Major in the high 16 bits, Minor in the
                    // low 16 bits.
                    uint VObjectId = ((uint)Major << 16) | (uint)Minor;
                    if (!lsatAuthroizedBeacons.Exists(x => x.VObjectID == VObjectId))
                    {
                        return BeaconType.DontHaveAccess;
                    }
                    isEddyStone = BeaconType.Eddystone;
                    // Only authorised Eddystone beacons are passed on to ProcessBeacon.
                    ProcessBeacon(rssi, Major, Minor);
                }
            }
            catch (System.Exception ex)
            {
                isEddyStone = BeaconType.NotABeaconOrEddystone;
                Log.Debug(Tag, "--ScanEddystone--" + ex.Message);
            }
            return isEddyStone;
        }


        /// <summary>
        /// Scans the eddystone.
        /// </summary>
        public static BeaconType ScanEddystone(byte[] scanAdv, int rssi, out BeaconDetails beaconDetails)
        {
            // beaconDetails stays null for every result other than Eddystone, so callers have to
            // check the return value before using it.
            beaconDetails = null;
            BeaconType isEddyStone = BeaconType.NotABeaconOrEddystone;
            try
            {
                char[] hexArray = "0123456789ABCDEF".ToCharArray();
                byte[] temp = new byte[2];
                System.Array.Copy(scanAdv, 5, temp, 0, 2);
                if (bytesToHex(temp, hexArray)?.ToLower(CultureInfo.InvariantCulture) == "aafe")
                {
                    temp = new byte[4];
                    System.Array.Copy(scanAdv, 25, temp, 0, 4);
                    byte[] b = BitConverter.GetBytes(Convert.ToInt32(bytesToHex(temp, hexArray)));
                    ushort Minor = 0;
                    ushort Major = 0;
                    if (b.Length != 0)
                    {
                        Minor = BitConverter.ToUInt16(b, 0);
                    }
                    if (b.Length > 2)
                    {
                        Major = BitConverter.ToUInt16(b, 2);
                    }
                    SimpleStorage.SetContext(global::Android.App.Application.Context);
                    List<BeaconDescription> lsatAuthroizedBeacons = DroidBleService.AuthorizedBeacons;
                    uint VObjectId = ((uint)Major << 16) | (uint)Minor;
                    var beaconDescription = lsatAuthroizedBeacons.Find(x => x.VObjectID == VObjectId);
                    if (beaconDescription == null)
                    {
                        return BeaconType.DontHaveAccess;
                    }
                    // The matched description is copied field by field into a new object, so later
                    // changes to beaconDetails leave the authorised list as it is.
                    beaconDetails = new BeaconDetails
                    {
                        DateTime = System.DateTime.Now,
                        Major = Major,
                        Minor = Minor,
                        RSSIValue = rssi,
                        BeaconDescription = new BeaconDescription
                        {
                            BuildingNumber = beaconDescription.BuildingNumber,
                            Description = beaconDescription.Description,
                            FloorDescription = beaconDescription.FloorDescription,
                            FloorNumber = beaconDescription.FloorNumber,
                            HotSpotId = beaconDescription.HotSpotId,
                            InstID = beaconDescription.InstID,
                            VObjectID = beaconDescription.VObjectID
                        }
                    };
                    // Unlike the overload above, this one never calls ProcessBeacon; the stored
                    // BeaconList and the HomeFragment flags are left unchanged.
                    isEddyStone = BeaconType.Eddystone;
                }
            }
            catch (System.Exception ex)
            {
                isEddyStone = BeaconType.NotABeaconOrEddystone;
                Log.Debug(Tag, "--ScanEddystone--" + ex.Message);
            }
            return isEddyStone;
        }
        /// <summary>
        /// Process the Beacon to find correct one
        /// </summary>
        /// <param name="rssi"></param>
        /// <param name="major"></param>
        /// <param name="minor"></param>
        private static void ProcessBeacon(int rssi, int major, int minor)
        {
            var beacon = new BeaconDetails
            {
                RSSIValue = rssi,
                Major = (ushort)major,
                Minor = (ushort)minor
            };
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            // Read-modify-write of the persisted list: each beacon is kept once per major/minor
            // pair and only its RSSI is refreshed.
            List<BeaconDetails> beaconList = SimpleStorage.EditGroup("MkMobileStorage").Get("BeaconList", new List<BeaconDetails>());
            if (!beaconList.Exists(x => x.Major == beacon.Major && x.Minor == beacon.Minor))
            {
                beaconList.Add(beacon);
            }
            else
            {
                beaconList.FirstOrDefault(x => x.Minor == beacon.Minor && x.Major == beacon.Major).RSSIValue = beacon.RSSIValue;
            }

            SimpleStorage.EditGroup("MkMobileStorage").Put<List<BeaconDetails>>("BeaconList", beaconList);

            // A fresh authorised beacon ends any pending scan or alert wait; IsAlertSend is
            // cleared only when the current door action is ConfigBeacons.
            if (HomeFragment.IsAlertSend || HomeFragment.IsBeaconScanning)
            {
                Log.Debug("AlertSentActivity", "-- DroidUtilities--" + System.DateTime.Now.ToString());

                if (HomeFragment.doorAction == DoorAction.ConfigBeacons)
                {
                    HomeFragment.IsAlertSend = false;
                }
                HomeFragment.IsBeaconScanning = false;
                HomeFragment.IsAlertOrPresence = false;

            }
        }

        /// <summary>
        /// Convert the byte in bytes to hex string
        /// </summary>
        /// <param name="bytes">the bytes to be converted</param>
        /// <param name="hexArray">the array containing the hex values</param>
        /// <returns>the string conversion of the passed in bytes</returns>
        private static string bytesToHex(byte[] bytes, char[] hexArray)
        {
            // Each byte becomes two characters, high nibble first; for example { 0xAA, 0xFE }
            // gives "AAFE".
            char[] hexChars = new char[bytes.Length * 2];
            for (int j = 0; j < bytes.Length; j++)
            {
                int v = bytes[j] & 0xFF;
                hexChars[j * 2] = hexArray[(int)((uint)v >> 4)];
                hexChars[j * 2 + 1] = hexArray[v & 0x0F];
            }
            return new string(hexChars);
        }

        #endregion
    }
}
