/*
 * Reacts to the system broadcast sent when the Bluetooth adapter's state changes, and keeps the
 * app's background scanning in step with it. OnReceive reads the adapter's current state and hands
 * On or Off to a matching action, and each action runs on a thread-pool task. Both actions read
 * login and preference flags from the shared SimpleStorage group and return early when the user is
 * not validated, not registered or has no security token. Turning Bluetooth on may start the BLE
 * service or reset its scan and door timers. Turning it off stops the scanner and the service. In
 * either case a visible home screen is refreshed on the main thread.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Util;
using PerpetualEngine.Storage;
using System;
using System.Linq;
using System.Threading.Tasks;
using alraVo.Common;
using CommonConstants = alraVo.Common.StorageConstants;

namespace quabeRa.Helper
{
    /// <summary>
    /// Exported so the system can deliver the adapter STATE_CHANGED broadcast to this receiver,
    /// including one declared in the manifest.
    /// </summary>
    [BroadcastReceiver(Exported = true)]
    [IntentFilter(new[] { "android.bluetooth.adapter.action.STATE_CHANGED" })]
    public class BluetoothStatusReceiver : BroadcastReceiver
    {
        // Set only by the constructor that takes an Activity. It stays null when the system
        // creates the receiver through the parameterless constructor, so the Off action then skips
        // the fragment update.
        Activity activity;
        // Android creates receivers declared in the manifest through a public parameterless
        // constructor, so this one must exist even though it does nothing.
        public BluetoothStatusReceiver()
        {

        }

        public BluetoothStatusReceiver(Activity activity)
        {
            this.activity = activity;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // A null Action throws here, and the outer catch logs it, so a malformed intent
                // ends in a log entry rather than a crash.
                if (!intent.Action.Equals("android.bluetooth.adapter.action.STATE_CHANGED"))
                {
                    return;
                }

                // The state comes from the default adapter at the moment of handling, not from the
                // intent extras. If the adapter has moved on by then, the action that runs matches
                // the adapter's current state.
                var state = BluetoothAdapter.DefaultAdapter.State;

                switch (state)
                {
                    case Android.Bluetooth.State.On:
                        BluetoothOnAction();
                        break;
                    case Android.Bluetooth.State.Off:
                        BluetoothOffAction();
                        break;
                    // Transitional states are ignored on purpose. Only the settled On and Off
                    // states trigger work.
                    case Android.Bluetooth.State.TurningOff:
                        break;
                    default:
                        break;
                }


            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("BluetoothStatusReceiver:OnReceive", ex.Message, Model.LogType.Exception);
            }
        }

        public void BluetoothOnAction()
        {

            // The work is moved off the broadcast thread, so OnReceive returns at once while
            // storage reads and service calls continue in the background.
            Task.Factory.StartNew(() => {

                try
                {
                    // Storage needs a context before any EditGroup call. A receiver may run before
                    // the app has set one up, so it is set again here.
                    SimpleStorage.SetContext(Android.App.Application.Context);

                    bool isVerified = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("IsValidated", false);
                    bool isRegis = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("IsRegistered", false);



                    // This step runs before the login checks, so it happens even for users who are
                    // not logged in. The static IsBTdisabledEnabled flag means it runs once per
                    // process until something clears that flag. It records IsBTDisabled in storage
                    // and cancels the pending notification with id 1001.
                    if (SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("NotifyUserAboutBTRestart", false) && !DroidBleService.IsBTdisabledEnabled)
                    {
                        SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Put<bool>("IsBTDisabled", true);

                        DroidBleService.IsBTdisabledEnabled = true;

                        try
                        {
                            AndroidX.Core.App.NotificationManagerCompat.From(Android.App.Application.Context).Cancel(1001);
                        }
                        catch (Java.Lang.Exception ex)
                        {
                            DroidUtilities.LogAnalytics("BluetoothOnAction", ex.Message, Model.LogType.Exception);
                        }

                    }


                    // Everything after this point applies only to a user who is both validated and
                    // registered.
                    if (!isVerified || !isRegis)
                    {
                        return;
                    }

                    string xauth = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<string>("SecurityToken");
                    bool IsHomeScreenInFront = ApplicationStartup.IsHomeScreenInFront;

                    bool isExitedApp = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("IsExitedApp", false);
                    // When the user has exited the app, Bluetooth coming back does not restart any
                    // scanning or UI work.
                    if (isExitedApp)
                    {
                        return;
                    }


                    var UserPreferencesValues = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<System.Collections.Generic.List<AppPreferences>>("UserPreferences", new System.Collections.Generic.List<AppPreferences>());

                    // A missing Schedule preference becomes 0, and that 0 is passed to
                    // DailyScheduleAction below.
                    int scheduleId = UserPreferencesValues.FirstOrDefault(x => x.Id == (int)Constants.PreferenceActions.Schedule)?.Value ?? 0;

                    AppPreferences OldBluetoothPermissionsPrefObj = UserPreferencesValues.FirstOrDefault(x => x.Id == (int)Constants.PreferenceActions.OldBluetoothPermissions);
                    // A preference counts as on only when it is present and its Value is not zero.
                    // A missing entry counts as off.
                    bool IsOldBTPermisionsPrefOn = OldBluetoothPermissionsPrefObj != null && OldBluetoothPermissionsPrefObj.Value != 0;

                    AppPreferences OpenToUnlockPrefObj = UserPreferencesValues.FirstOrDefault(x => x.Id == (int)Constants.PreferenceActions.DeviceLock);
                    bool IsOpenToUnlockPrefOn = OpenToUnlockPrefObj != null && OpenToUnlockPrefObj.Value != 0;

                    // With open-to-unlock enabled and the screen off, nothing else runs: no UI
                    // refresh and no service start.
                    if (IsOpenToUnlockPrefOn && !DroidBleService.IsScreenOn)
                    {
                        return;
                    }

                    if (IsHomeScreenInFront)
                    {
                        // HomeFragment's UI must be touched on the main looper, because this code
                        // runs on a background task.
                        new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(() =>
                        {
                            Fragments.HomeFragment.UpdateUiAsPerBtState();
                        }));
                    }

                    // The UI refresh above does not need a token, but starting the service or
                    // changing its timers does.
                    if (string.IsNullOrEmpty(xauth))
                        return;

                    // The service starts only if at least one trigger holds: open-to-unlock with
                    // the screen on, the home screen in front, the old-permissions preference, or
                    // today matching the schedule. Returning after the start leaves timer setup to
                    // the service itself.
                    if ((IsOpenToUnlockPrefOn && DroidBleService.IsScreenOn) || IsHomeScreenInFront || IsOldBTPermisionsPrefOn || DroidUtilities.DailyScheduleAction(scheduleId))
                    {
                        //if not running then start the scanning
                        if (!DroidUtilities.IsBleServiceRunning(Android.App.Application.Context))
                        {
                            DroidUtilities.StartBLEService();
                            return;
                        }
                    }

                    // If the service is already running, whether or not a trigger held, each timer
                    // is created on first use or otherwise reset to FastScanInterval. This makes
                    // scanning resume quickly after Bluetooth returns.
                    if (DroidUtilities.IsBleServiceRunning(Android.App.Application.Context))
                    {
                        if (DroidBleService.ScanTimer == null)
                        {
                            DroidBleService.InitializeScanTimer();
                        }
                        else
                        {
                            DroidBleService.SetScanTimer(Constants.FastScanInterval, -1);
                        }

                        if (DroidBleService.DoorProcessTimer == null)
                        {
                            DroidBleService.InitializeDoorTimer();
                        }
                        else
                        {
                            DroidBleService.SetDoorTimer(Constants.FastScanInterval, -1);
                        }
                    }


                }
                catch (System.Exception ex)
                {
                    // Errors here go only to the device log, not to analytics, unlike the
                    // notification-cancel failure above.
                    Log.Error("BluetoothOnAction", ex.Message);
                }
            });
        }


        public void BluetoothOffAction()
        {

            Task.Factory.StartNew(() =>
            {
                try
                {

                    // As in the On action, the storage context is set before any read.
                    SimpleStorage.SetContext(Android.App.Application.Context);

                    bool isVerified = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("IsValidated", false);
                    bool isRegis = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<bool>("IsRegistered", false);

                    // Unlike the On action, the Off action does not check IsExitedApp or any
                    // preferences. Any validated, registered user gets the UI update and the
                    // service shutdown.
                    if (!isVerified || !isRegis)
                    {
                        return;
                    }

                    string xauth = SimpleStorage.EditGroup(CommonConstants.AlraVoStorage).Get<string>("SecurityToken");
                    bool IsHomeScreenInFront = ApplicationStartup.IsHomeScreenInFront;

                    if (IsHomeScreenInFront)
                    {
                        // The UI refresh runs on the main thread. The same runnable also tells a
                        // visible EmergencyFragment that Bluetooth is no longer available.
                        new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(() =>
                        {
                            Fragments.HomeFragment.UpdateUiAsPerBtState();
                            try
                            {
                                if (activity != null)
                                {
                                    // CurrentFragment is reached through BaseActionBarActivity, so
                                    // this receiver only reaches fragments when it was built with
                                    // an activity of that type.
                                    var visibleFragment = (activity as Base.BaseActionBarActivity).CurrentFragment;
                                    if (visibleFragment != null)
                                    {
                                        if (visibleFragment is Fragments.EmergencyFragment)
                                        {
                                            (visibleFragment as Fragments.EmergencyFragment).UpdateItem(false);
                                        }
                                    }
                                }
                            }
                            catch (Java.Lang.Exception ex)
                            {
                                DroidUtilities.LogAnalytics("BluetoothOffAction", ex.Message, Model.LogType.Exception);
                            }
                        }));
                    }

                    if (string.IsNullOrEmpty(xauth))
                        return;

                    // Scanning is stopped before the service, so the scanner is shut down even if
                    // stopping the service does not stop it.
                    if (DroidUtilities.IsBleServiceRunning(Android.App.Application.Context))
                    {
                        DroidUtilities.LogAnalytics("BluetoothOffAction", "Stopping BleService and Sacnner", Model.LogType.Info);
                        //Added here to stop Ble service in BT off event as well because if we close the app 
                        //and Onstart of ble service will be called immediately then bluetooth may be in ON state. 
                        //So, ble service will not stop when Bt really get turned off.

                        DroidBleService.StopBleScanner();
                        DroidUtilities.StopBleService();
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Error("BluetoothOffAction", ex.Message);
                }
            });
        }
    }
}
