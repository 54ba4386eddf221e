/*
 * Runs after the app package is replaced. It first marks the stored state for update, fills in
 * default permission-popup flags if none are stored, and resets GeofenceAdded. It continues only
 * for a registered user with a security token who has not exited the app. For that user it queues
 * a reader-list update and starts the BLE service if today is a work day and the time falls inside
 * the stored hours widened by margins. All state lives in the "MkMobileStorage" group of
 * SimpleStorage, and any exception is logged.
 */
using Android.App;
using Android.Bluetooth.LE;
using Android.Content;
using Android.Locations;
using Android.OS;
using alraVo.Common;
using quabeRa.BleHelper;
using quabeRa.BleHelper.Util;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.BroadcastReceivers
{
    [BroadcastReceiver(Exported = true)]
    [IntentFilter(new[] { Intent.ActionMyPackageReplaced }, Categories = new[] { Intent.CategoryDefault })]
    public class OnUpgradeReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action == null) return;

                if (intent.Action == Intent.ActionMyPackageReplaced)
                {
                    // The notification is shown on every package replacement, before any of the
                    // checks below.
                    DroidUtilities.ShowLocalNotification("Upgrade Receiver" + " receiver called");

                    SimpleStorage.SetContext(Application.Context);
                    // This is set before the registration check, so it holds even when the method
                    // returns early.
                    SimpleStorage.EditGroup("MkMobileStorage").Put("NeeToUpdatePK", true);

                    string token = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("SecurityToken");
                    var permissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage")
                        .Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage");
                    // Only when nothing is stored are all six popup flags set to true and saved;
                    // an existing stored object is left as it is.
                    if (permissionsSimpleStorage == null)
                    {
                        permissionsSimpleStorage = new Model.PermissionsSimpleStorage();
                        permissionsSimpleStorage.LocationPopupShown = true;
                        permissionsSimpleStorage.ReadPhoneStatePopupShown = true;
                        permissionsSimpleStorage.ActivityPopupShown = true;
                        permissionsSimpleStorage.BackgroundLocationPopupShown = true;
                        permissionsSimpleStorage.CameraPopupShown = true;

                        permissionsSimpleStorage.BluetoothPopupShown = true;

                        SimpleStorage.EditGroup("MkMobileStorage")
                           .Put("PermissionsSimpleStorage", permissionsSimpleStorage);
                    }

                    //IF initial registration then return
                    bool isRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);
                    bool isExitedApp = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsExitedApp", false);

                    // The reset also comes before the early return, so it applies to unregistered
                    // users too.
                    SimpleStorage.EditGroup("MkMobileStorage")
                            .Put("GeofenceAdded", false);

                    // Any one of these conditions ends the method before the reader list or the
                    // BLE service is touched.
                    if (string.IsNullOrEmpty(token) || !isRegistered || isExitedApp)
                    {
                        return;
                    }

                    #region updateReaderlist
                    // Enqueuing has its own try block, so a failure here does not stop the
                    // schedule step below.
                    try
                    {
                        Intent readerListServiceIntent = new Intent(Application.Context, typeof(UpdateReaderListService));
                        UpdateReaderListService.EnqueueWork(Application.Context, readerListServiceIntent);
                    }
                    catch (System.Exception exception)
                    {
                        DroidUtilities.LogAnalytics("OnUpgradeReceiver:Onreceive:updateReaderListServcie", exception.Message, LogType.Exception);
                    }
                    #endregion
                    #region UpdateSchedule
                    List<AppPreferences> lstPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get<List<AppPreferences>>("UserPreferences", new List<AppPreferences>());
                    // The default covers a missing key, while this check covers a stored null.
                    if(lstPreferences == null)
                    {
                        return;
                    }

                    AppPreferences prefWorkDays = lstPreferences.FirstOrDefault(x => x.Id == (int)PreferenceIds.Schedule);
                    AppPreferences prefStartWorkingHour = lstPreferences.FirstOrDefault(x => x.Id == (int)PreferenceIds.StartTime);
                    AppPreferences prefEndWorkingHour = lstPreferences.FirstOrDefault(x => x.Id == (int)PreferenceIds.EndTime);

                    // All three preferences are needed; if any is missing, the method logs this
                    // and returns without starting the service.
                    if (prefWorkDays == null || prefStartWorkingHour == null || prefEndWorkingHour == null)
                    {
                        DroidUtilities.LogAnalytics("OnUpgradeReceiver:Onreceive", $"Schdeule not defined", LogType.Info);
                        return;
                    }
                    var workDays = prefWorkDays.Value;
                    // The values are taken as minutes after midnight by AddMinutes. With a start
                    // of 540 and an end of 1020, the window runs from 9:00 minus StartTimeMargin
                    // minutes to 17:00 plus EndTimeMargin minutes, today.
                    int startWorkingTime = prefStartWorkingHour.Value - Constants.StartTimeMargin;
                    int endWorkingTime = prefEndWorkingHour.Value + Constants.EndTimeMargin;
                    // DailyScheduleAction must accept the work-day value as well; both bounds of
                    // the time window are inclusive.
                    if (DroidUtilities.DailyScheduleAction(workDays)
                        && DateTime.Now >= DateTime.Today.AddMinutes(startWorkingTime) && DateTime.Now <= DateTime.Today.AddMinutes(endWorkingTime))
                    {
                        DroidUtilities.StartBLEService();
                    }
                    else
                    {
                        DroidUtilities.LogAnalytics("OnUpgradeReceiver:Onreceive", $"Schdeule not exist for current time", LogType.Info);
                    }
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("OnUpgradeReceiver:Onreceive", ex.Message, LogType.Exception);
            }
        }
    }
}
