/*
 * Decides when to show the app's own explanation dialogs before Android runtime permission
 * prompts, then sends the system request or opens the app's settings page. PermissionPopup picks a
 * dialog from the request code, the current grants and a prompt history that is persisted through
 * SimpleStorage and mirrored in ApplicationStartup.PermissionsSimpleStorage. Each Show...Popup
 * method wires its buttons to OnAllowClick, RemindMeNextTime, DontRemind, OnSettingClick or the
 * FAQ handler, and most of these reload that history before acting. The decline handlers chain to
 * the next dialog: Bluetooth, location, precise and background location, step detector, phone
 * state, notifications, then an alert app install offer.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using AndroidX.Core.App;
using alraVo.Common;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using LogType = quabeRa.Model.LogType;
using Permission = Android.Content.PM.Permission;
using Uri = Android.Net.Uri;

namespace quabeRa.Helper
{
    /// <summary>
    /// All members are static. The class itself keeps only BaseAlertDialog. The prompt flags and
    /// counters live in ApplicationStartup.PermissionsSimpleStorage, which the handlers read back
    /// from storage rather than relying on the copy an earlier call left behind.
    /// </summary>
    public static class PermissionHelper
    {
        /// <summary>
        /// Builds a fresh list on each call, so a caller may remove entries, as ShowPermissionPopup
        /// can, without affecting later calls. Thirteen entries are always present and the rest
        /// depend on the running release. A Pie device gets 13. An S device gets 17: background
        /// location, activity recognition, Bluetooth scan and Bluetooth connect are added. A
        /// Tiramisu device gets 18, with post notifications added.
        /// </summary>
        public static List<string> KPPermission()
        {
            var permission = new List<string>()
            {
                Manifest.Permission.AccessFineLocation,
                Manifest.Permission.AccessCoarseLocation,
                Manifest.Permission.Bluetooth,
                Manifest.Permission.BluetoothAdmin,                
                Manifest.Permission.AccessNetworkState,
                    Manifest.Permission.AccessWifiState,                
                Manifest.Permission.WakeLock,                
                Manifest.Permission.ReceiveBootCompleted,
                Manifest.Permission.Internet,
                Manifest.Permission.Vibrate,
                Manifest.Permission.ReadPhoneState,
                Manifest.Permission.WriteExternalStorage,
                Manifest.Permission.UseBiometric
            };

            // Each release block uses >=, so a permission is included on the release that
            // introduced it and on every later one. The two Q blocks add their permissions under
            // the same condition.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q)
            {
                permission.Add(Manifest.Permission.AccessBackgroundLocation);
            }

            if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q)
            {
                permission.Add(Manifest.Permission.ActivityRecognition);
            }

            // Scan and connect are added together, matching HasBluetoothPermission, which needs
            // both.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S)
            {
                permission.Add(Manifest.Permission.BluetoothScan);
                permission.Add(Manifest.Permission.BluetoothConnect);
            }

            if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu)
            {
                permission.Add(Manifest.Permission.PostNotifications);
            }

            return permission;
        }

        /// <summary>
        /// Gives foreground location, plus background location from Q. The test &gt; P is the same
        /// as &gt;= Q, since Q is the release right after P. On R and later, OnAllowClick strips
        /// background location from this list before requesting, so only on Q itself are foreground
        /// and background sent together.
        /// </summary>
        public static List<string> KPLocationPermission()
        {
            var permission = new List<string>()
            {
                Manifest.Permission.AccessFineLocation,
                Manifest.Permission.AccessCoarseLocation
            };

            if ((int)global::Android.OS.Build.VERSION.SdkInt > (int)BuildVersionCodes.P)
            {
                permission.Add(Manifest.Permission.AccessBackgroundLocation);
            }

            return permission;
        }

        /// <summary>
        /// Same shape as KPLocationPermission but without coarse location. A request built from it
        /// asks for fine location and, from Q, background location.
        /// </summary>
        public static List<string> KPPreciseLocationPermission()
        {
            var permission = new List<string>()
            {
                Manifest.Permission.AccessFineLocation,
            };

            if ((int)global::Android.OS.Build.VERSION.SdkInt > (int)BuildVersionCodes.P)
            {
                permission.Add(Manifest.Permission.AccessBackgroundLocation);
            }

            return permission;
        }

        /// <summary>
        /// Not gated by release. The step-detector dialog that requests this list is opened from
        /// these methods only on Q and later, where activity recognition is a runtime permission.
        /// </summary>
        public static List<string> KPActivityPermission()
        {
            var permission = new List<string>()
            {
                Manifest.Permission.ActivityRecognition
            };

            return permission;
        }
        /// <summary>
        /// Returned on every release; HasReadPhoneStatePermission likewise has no release check.
        /// </summary>
        public static List<string> KPReadPhoneStatePermission()
        {
            var permission = new List<string>()
            {
                Manifest.Permission.ReadPhoneState
            };

            return permission;
        }
        /// <summary>
        /// Empty below API 31 (S). When this empty list is passed to OnAllowClick, nothing is left
        /// to request, so the Bluetooth dialog's Allow button then only closes the dialog.
        /// </summary>
        public static List<string> KPBluetoothPermission()
        {
            var permission = new List<string>();

            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 31)
            {
                permission.Add(Manifest.Permission.BluetoothScan);
                permission.Add(Manifest.Permission.BluetoothConnect);
            }

            return permission;
        }

        /// <summary>
        /// Holds the dialog most recently built by one of the Show...Popup methods. Each of them
        /// assigns it after ShowAlertWithImage fills the ref variable, so only the latest dialog is
        /// kept.
        /// </summary>
        public static AlertDialog BaseAlertDialog { get; set; }
        /// <summary>
        /// Sends one system request covering every listed permission not yet granted, and reports
        /// through hasPermission whether a request went out. The activity must be a
        /// Base.BaseActionBarActivity: the fragment and number are stored on it before anything
        /// else, and any other activity type throws on the cast. Unlike OnAllowClick, no app dialog
        /// or prompt history is involved here.
        /// </summary>
        public static void ShowPermissionPopup(Activity activity, PermissionRequestCode requestCode, List<string> permissionList, ref bool hasPermission, AndroidX.Fragment.App.Fragment fragment = null, string mobileNumber = "")
        {
            try
            {
                ((Base.BaseActionBarActivity)activity).CurrentFragment = fragment;
                ((Base.BaseActionBarActivity)activity).ContactNumber = mobileNumber;

                Log.Debug("perm", "inside");


                var permissionsToRequest = new List<string>();
                var showPopup = new List<string>();

                // Above Q means R and later. On Q itself (API 29) this block is skipped, so
                // background location stays in the list even when no foreground location is
                // granted.
                if ((int)global::Android.OS.Build.VERSION.SdkInt > (int)BuildVersionCodes.Q)
                {
                    // Without coarse or fine location the system will not grant background
                    // location, so it is dropped from the request. This edits the caller's list in
                    // place, and a later caller passing the same list object will no longer see
                    // background location in it.
                    if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) != 0 && global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) != 0)
                    {
                        permissionList.Remove(Manifest.Permission.AccessBackgroundLocation);
                    }
                }

                foreach (var item in permissionList)
                {
                    // HasPermission adds every permission not yet granted to showPopup as a side
                    // effect. The request below uses showPopup, not permissionsToRequest, so the
                    // order of these two steps matters.
                    if (!HasPermission(showPopup, item, activity))
                    {
                        permissionsToRequest.Add(item);
                    }
                    else
                    {
                        Log.Debug("perm", "have" + item);
                    }
                }
                // hasPermission is false only when a system request was actually sent. If an
                // exception is thrown before this point, the ref value keeps whatever the caller
                // passed in.
                if (showPopup?.Count > 0)
                {
                    hasPermission = false;
                    // The enum value becomes the int request code that the activity receives back
                    // with the results, which is how those results can be matched to this call.
                    ActivityCompat.RequestPermissions(activity, showPopup.ToArray(), (int)requestCode);
                }
                else
                {
                    hasPermission = true;
                }

            }
            catch (Exception ex)
            {
                // Failures, including a failed cast of the activity above, are logged here and not
                // rethrown.
                DroidUtilities.LogAnalytics("ShowPermissionPopup", ex.Message, LogType.Exception);
            }
        }

        #region Permission Dialog
        /// <summary>
        /// Entry point that chooses from requestCode which explanation dialog to show now, if any.
        /// At most one dialog is started per call, since each case ends after a single branch. The
        /// list matters only for whether it is empty and, under the two barcode codes, whether it
        /// holds the camera permission. The other cases decide from current grants and the stored
        /// prompt history. Request codes without a case do nothing.
        /// </summary>
        public static void PermissionPopup(Activity activity, PermissionRequestCode requestCode, List<string> permissionList, AndroidX.Fragment.App.Fragment fragment = null, string mobileNumber = "")
        {
            try
            {
                // A null or empty list ends the call before storage or the activity are touched,
                // even for cases that otherwise ignore the list.
                if (permissionList == null || !permissionList.Any())
                    return;

                // The storage context is set before EditGroup is used. This method and the click
                // handlers each set it themselves, so any of them can run first.
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                ((Base.BaseActionBarActivity)activity).CurrentFragment = fragment;
                ((Base.BaseActionBarActivity)activity).ContactNumber = mobileNumber;

                Android.Util.Log.Debug("perm", "inside");

                // Reloaded on each call so that flags and counters written by earlier clicks are
                // seen. When nothing is stored yet, a new default PermissionsSimpleStorage is
                // used, and this read does not write that default back.
                ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());

                switch (requestCode)
                {
                    case PermissionRequestCode.Bluetooth:

                        // Bluetooth is asked again only when the dialog has never been shown, or
                        // when the system still offers a rationale for either Bluetooth
                        // permission. Otherwise this request code does nothing.
                        if ((!ApplicationStartup.PermissionsSimpleStorage.BluetoothPopupShown || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothScan)
                            || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothConnect)))
                            ShowBluetoothPermissionPopup(activity, requestCode);

                        break;

                    case PermissionRequestCode.ScanBarCode:
                        // CheckSelfPermission returns 0 for a granted permission, so != 0 means
                        // not granted. If Application.Context were null, the comparison would be
                        // null != 0, which is true, and the case proceeds as not granted. A
                        // granted camera, or a list without the camera permission, ends the case
                        // with no dialog.
                        if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.Camera) != 0
                            && permissionList.Contains(Manifest.Permission.Camera))
                        {
                            // Once the user has seen the camera dialog and the system no longer
                            // gives a rationale, the system prompt would not appear. The user is
                            // pointed to app settings instead.
                            if (activity.ShouldShowRequestPermissionRationale(Manifest.Permission.Camera)
                            || !ApplicationStartup.PermissionsSimpleStorage.CameraPopupShown)
                            {
                                ShowCameraPermissionPopup(activity, requestCode);
                            }
                            else
                            {
                                try
                                {
                                    // The lambdas capture this variable rather than its current
                                    // null value. When a button is pressed, they see whatever
                                    // dialog ShowAlertDialogWith2Choices stored through the ref.
                                    AlertDialog alertDialog = null;
                                    // Change Settings opens the app details page through
                                    // OnSettingClickCamera. Not Now only closes the dialog, so
                                    // this same settings dialog comes back on the next barcode
                                    // request while the camera stays denied.
                                    DroidUtilities.ShowAlertDialogWith2Choices(activity, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.CameraPermissionMessage),
                                    ConstantMessages.CameraMessage,
                                    "Change Settings",
                                    "Not Now", ref alertDialog, () => OnSettingClickCamera(alertDialog), () => OnNotNowClick(alertDialog));
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics($"Inside PermissionPopup, Camera", ex.Message, LogType.Exception);
                                }
                            }
                        }
                        break;

                    // Same logic as ScanBarCode. Only the request code differs, and that code is
                    // what OnAllowClick passes to the system request and what comes back with the
                    // results.
                    case PermissionRequestCode.OTPScanBarCode:
                        if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.Camera) != 0
                            && permissionList.Contains(Manifest.Permission.Camera))
                        {
                            var isCameraPopupShown = ApplicationStartup.PermissionsSimpleStorage.CameraPopupShown;
                            if (activity.ShouldShowRequestPermissionRationale(Manifest.Permission.Camera)
                            || !isCameraPopupShown)
                            {
                                ShowCameraPermissionPopup(activity, requestCode);
                            }
                            else
                            {
                                try
                                {
                                    AlertDialog alertDialog = null;
                                    DroidUtilities.ShowAlertDialogWith2Choices(activity, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.CameraPermissionMessage),
                                    ConstantMessages.CameraMessage,
                                    "Change Settings",
                                    "Not Now", ref alertDialog, () => OnSettingClickCamera(alertDialog), () => OnNotNowClick(alertDialog));
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics($"Inside PermissionPopup, Camera", ex.Message, LogType.Exception);
                                }
                            }
                        }
                        break;

                    // Walks the location grants in order and shows at most one dialog: foreground
                    // location first, then precise (fine) location, then background location. For
                    // example, with coarse granted, fine missing and PreciseLocationPopupCount at
                    // 2, nothing is shown. Background location is not examined on that call even
                    // if it is missing.
                    case PermissionRequestCode.CurrentLocation:
                        // Below Q the dialog uses a wording without background location. The two
                        // location branches are otherwise the same.
                        if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.Q
                            && !HasForegroundLocationPermission())
                        {
                            // Once the location dialog has been shown and the system gives no
                            // rationale for either location permission, the user has declined for
                            // good, so nothing is shown.
                            if (ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation)
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
                            { return; }
                            ShowForegroundLocationPopupLessThanQ(activity, requestCode);
                        }
                        else if (!HasForegroundLocationPermission())
                        {
                            if (ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation)
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
                            { return; }
                            ShowForegroundLocationPopup(activity, requestCode);
                        }
                        else if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) != 0)
                        {
                            // Counts 0 and 1 pass. Once two answers have been recorded, this case
                            // no longer raises the precise question, whatever the grant.
                            if (ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupCount < 2)
                            {

                                ShowPreciseLocationPopup(activity);

                            }
                        }
                        else if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessBackgroundLocation) != 0)
                        {
                            if (ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupCount < 2)
                            {
                                ShowBackgroundLocationPopup(activity);
                            }
                        }
                        break;

                    // Checks only the fine grant, with no foreground check first. With no location
                    // granted at all, this still offers the precise dialog while its counter is
                    // below 2.
                    case PermissionRequestCode.PreciseLocation:
                        if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) != 0)
                        {
                            if (ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupCount < 2)
                            {

                                ShowPreciseLocationPopup(activity);

                            }
                        }
                        break;

                    case PermissionRequestCode.StepDetector:
                        // Below Q activity recognition needs no runtime request, so the
                        // step-detector dialog appears only from Q upward.
                        if (!HasActivityRecognitionPermission() && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q)
                        {
                            // Each "...PopupShown" flag here means the dialog was shown and the
                            // system would not show its rationale again, which in practice means
                            // the user has declined.
                            var isActivityPopupShown = ApplicationStartup.PermissionsSimpleStorage.ActivityPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ActivityRecognition);
                            // Only the coarse rationale is consulted here, whereas the
                            // CurrentLocation case checks both coarse and fine.
                            var isLocationPopupShown = ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation);
                            // This is true when either Bluetooth permission no longer has a
                            // rationale, which is unlike the Bluetooth case above, where a
                            // rationale on either one is enough to ask again.
                            var isBluetoothPopupShown = (ApplicationStartup.PermissionsSimpleStorage.BluetoothPopupShown && (!activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothScan)
                            || !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothConnect)));
                            if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S)
                            {
                                // The step-detector dialog comes only after the location question
                                // is settled, either granted or declined for good. From S upward,
                                // Bluetooth must also be settled first. This keeps the
                                // step-detector dialog from appearing before those prompts.
                                if ((HasBluetoothPermission()
                                    && !isActivityPopupShown
                                    && isLocationPopupShown)
                                    || ((!isBluetoothPopupShown
                                    && !isActivityPopupShown
                                    && isLocationPopupShown) || (HasBluetoothPermission()
                                    && !isActivityPopupShown && HasLocationPermission()) || (!isBluetoothPopupShown && !isActivityPopupShown && HasLocationPermission())))
                                {
                                    ShowStepDetectorPopup(activity, requestCode);
                                }

                            }
                            else
                            {
                                // Below S, Bluetooth is left out of the decision. For example, on
                                // Q with location fully granted and the activity dialog never
                                // shown, the second test holds and the dialog appears.
                                if ((!isActivityPopupShown
                                    && isLocationPopupShown)
                                    || (!isActivityPopupShown && HasLocationPermission()))
                                {
                                    ShowStepDetectorPopup(activity, requestCode);
                                }
                            }

                        }
                        break;

                    // ShowModeOnOff shares this path. CheckToShowPhoneStatePopup lets it through
                    // on Q and later even when the other prompts are unsettled.
                    case PermissionRequestCode.ShowModeOnOff:
                    case PermissionRequestCode.ReadPhoneState:
                        // CheckToShowPhoneStatePopup decides whether this is the right point in
                        // the prompt sequence. Having the permission already ends the flow here.
                        if (!HasReadPhoneStatePermission() && CheckToShowPhoneStatePopup(activity, requestCode))
                        {
                            ShowPhoneStatePermissionPopup(activity, requestCode);
                        }
                        break;

                    // These two codes only ever lead to the foreground location dialog. Unlike
                    // CurrentLocation, they never go on to the precise or background dialogs, and
                    // with foreground location granted they show nothing.
                    case PermissionRequestCode.Location:
                    case PermissionRequestCode.AllPermissions:
                        if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.Q
                        && !HasForegroundLocationPermission())
                        {
                            // This uses break rather than return, which differs from
                            // CurrentLocation. It has the same effect here, because nothing
                            // follows the switch.
                            if (ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation)
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
                            { break; }
                            ShowForegroundLocationPopupLessThanQ(activity, requestCode);
                        }
                        else if (!HasForegroundLocationPermission())
                        {
                            if (ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation)
                                && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
                            { break; }
                            ShowForegroundLocationPopup(activity, requestCode);
                        }
                        break;

                    case PermissionRequestCode.SimpleNotification:
                        // Before Tiramisu, notifications need no runtime permission, so this
                        // request code does nothing there.
                        if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu &&
                           !HasNotificationPermission())
                        {
                            // The dialog's Not Now and Allow actions both keep this
                            // SimpleNotification code, which RemindMeNextTime uses to skip the
                            // phone-state and notification steps.
                            ShowNotificationPopup(activity, requestCode);
                        }
                        break;

                    case PermissionRequestCode.GaldarixAlertInstall:
                        // This package name is also used by RemindMeNextTime and DontRemind, so
                        // all three checks for the alert app must agree.
                        if (!DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", activity))
                        {
                            // Offered whenever the app is not installed. No stored flag limits how
                            // often this request code shows the offer.
                            DroidUtilities.GaldarixAlertInstallPopup(activity);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Covers every case, including the cast of activity and storage access. The
                // exception is logged and the rest of the call is skipped.
                DroidUtilities.LogAnalytics("PermissionPopup", ex.Message, LogType.Exception);
            }

        }
        //Open Permission
        static bool OnSettingClickCamera(AlertDialog alertDialog)
        {
            try
            {
                // Dismisses first, then opens this app's details page in system settings. Unlike
                // OnSettingClick, it reads and writes no prompt history and sends no request. The
                // result is always true.
                DroidUtilities.DismissAlertDialog(alertDialog);
                Intent intent = new Intent();
                intent.SetAction(Android.Provider.Settings.ActionApplicationDetailsSettings);
                Uri uri = Uri.FromParts("package", global::Android.App.Application.Context.PackageName, null);
                intent.SetData(uri);
                intent.SetFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnSettingClickCamera", ex.Message, LogType.Exception);
            }
            return true;
        }

        //Do Not Open Permission
        static bool OnNotNowClick(AlertDialog alertDialog)
        {
            try
            {
                // Only closes the dialog. Nothing is recorded, so the next barcode request in
                // PermissionPopup reaches the same settings dialog again while the camera stays
                // denied with no rationale.
                DroidUtilities.DismissAlertDialog(alertDialog);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("PermissionHelper : OnNotNowClick", ex.Message, LogType.Exception);
            }
            return true;
        }

        /// <summary>
        /// Returns true when the phone-state dialog should be shown now. From Q upward, that
        /// requires the user to have gone through enough of the other prompts first: any two of
        /// Bluetooth, location and activity must be granted or declined, or all three declined, or
        /// the request comes from ShowModeOnOff. Below Q, the only condition is that phone state
        /// has not been declined. Any exception results in false.
        /// </summary>
        public static bool CheckToShowPhoneStatePopup(Activity activity, PermissionRequestCode requestCode)
        {
            try
            {
                // Reloads the stored history itself, so it can be called from outside
                // PermissionPopup and still see the latest flags.
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());

                // Each of these is true only when the stored flag says that dialog was shown and
                // the system no longer offers a rationale, which is taken as a firm decline.
                var isReadPhoneStatePopupShown = ApplicationStartup.PermissionsSimpleStorage.ReadPhoneStatePopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ReadPhoneState);
                var isActivityPopupShown = ApplicationStartup.PermissionsSimpleStorage.ActivityPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ActivityRecognition);
                var isLocationPopupShown = ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation);
                var isBluetoothPopupShown = ApplicationStartup.PermissionsSimpleStorage.BluetoothPopupShown && (!activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothScan)
                            || !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothConnect));

                if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q)
                {
                    // Even if everything else is settled, the dialog is not repeated once the user
                    // has declined phone state and the system gives no rationale for it.
                    if (!isReadPhoneStatePopupShown)
                    {
                        // On Q or R, HasBluetoothPermission is always true, so a single declined
                        // location or activity dialog already satisfies a pair such as
                        // HasBluetoothPermission() && isLocationPopupShown. On S and later,
                        // Bluetooth is a real check, so a qualifying pair has to come from two of
                        // the three prompts.
                        if (HasBluetoothPermission()
                                   && HasLocationPermission()
                                   && HasActivityRecognitionPermission()
                        || (isBluetoothPopupShown && isActivityPopupShown && isLocationPopupShown)
                        || (HasLocationPermission() && isActivityPopupShown) || (HasLocationPermission() && isBluetoothPopupShown)
                        || (HasActivityRecognitionPermission() && isLocationPopupShown) || (HasActivityRecognitionPermission() && isBluetoothPopupShown)
                        || (HasBluetoothPermission() && isLocationPopupShown) || (HasBluetoothPermission() && isActivityPopupShown)
                        || requestCode == PermissionRequestCode.ShowModeOnOff)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (!isReadPhoneStatePopupShown)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("PermissionHelper : CheckToShowPhoneStatePopup", ex.Message, LogType.Exception);
            }

            return false;
        }

        /// <summary>
        /// Handles the Allow button. It closes the dialog and works out which listed permissions
        /// are still missing. Then, for the first matching group below, it sends one system request
        /// for them under requestCode. The list is edited in place above Q. The Show...Popup
        /// methods pass a list built for that dialog, so the edit does not reach other dialogs.
        /// </summary>
        public static bool OnAllowClick(AlertDialog alertDialog, Activity activity, PermissionRequestCode requestCode, List<string> permissionList)
        {
            try
            {
                // Dismissed up front, so the dialog closes even when no request follows. The later
                // dismiss calls in each branch repeat this.
                DroidUtilities.DismissAlertDialog(alertDialog);
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                var permissionsToRequest = new List<string>();
                var showPopup = new List<string>();
                if ((int)global::Android.OS.Build.VERSION.SdkInt > (int)BuildVersionCodes.Q)
                {
                    // Above Q, background location is never sent in the same request as foreground
                    // location. It is requested on its own later, from OnSettingClick with the
                    // BackgroundLocation code.
                    if (permissionList.Contains(Manifest.Permission.AccessBackgroundLocation))
                    {
                        permissionList.Remove(Manifest.Permission.AccessBackgroundLocation);
                    }
                }
                foreach (var item in permissionList)
                {
                    if (!HasPermission(showPopup, item, activity))
                    {
                        permissionsToRequest.Add(item);
                    }
                    else
                    {
                        Android.Util.Log.Debug("perm", "have" + item);
                    }
                }
                // Empty when every listed permission is granted, when running below M (where
                // HasPermission reports all as held), or when the list was empty, as with
                // KPBluetoothPermission below S. In those cases nothing is sent.
                if (showPopup != null && showPopup.Count > 0)
                {
                    // Read only when there is something to request, so the checks below see flags
                    // written by earlier clicks.
                    ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());
                    // The camera branch returns before the location, activity, phone-state,
                    // Bluetooth and notification checks. A list containing the camera permission
                    // is therefore handled only under the two barcode request codes.
                    if (permissionList.Contains(Manifest.Permission.Camera)
                    && (requestCode == PermissionRequestCode.ScanBarCode || requestCode == PermissionRequestCode.OTPScanBarCode))
                    {
                        // If the camera dialog has been shown before and the system no longer
                        // offers a rationale, the system would not display a request. So nothing
                        // is sent, and the user is sent to settings instead, through
                        // PermissionPopup.
                        if (ApplicationStartup.PermissionsSimpleStorage.CameraPopupShown
                            && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.Camera))
                            return true;
                        DroidUtilities.DismissAlertDialog(alertDialog);
                        ActivityCompat.RequestPermissions(activity, showPopup.ToArray(), (int)requestCode);
                        return true;
                    }

                    // These branches are exclusive and tested in this order. A list that holds
                    // both location and Bluetooth permissions takes the location branch only.
                    if (permissionList.Contains(Manifest.Permission.AccessCoarseLocation)
                        || permissionList.Contains(Manifest.Permission.AccessFineLocation))
                    {
                        // Location is requested when its dialog was never recorded as shown, or
                        // when the coarse rationale is still offered. For example, on R the list
                        // from KPLocationPermission is reduced to fine and coarse, and if neither
                        // is granted both go out in one request.
                        if (!ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown
                            || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation))
                        {
                            DroidUtilities.DismissAlertDialog(alertDialog);
                            ActivityCompat.RequestPermissions(activity, showPopup.ToArray(), (int)requestCode);

                            return true;
                        }
                    }
                    else if (permissionList.Contains(Manifest.Permission.ActivityRecognition))
                    {
                        if (!ApplicationStartup.PermissionsSimpleStorage.ActivityPopupShown
                            || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ActivityRecognition))
                        {
                            DroidUtilities.DismissAlertDialog(alertDialog);
                            ActivityCompat.RequestPermissions(activity, showPopup.ToArray(), (int)requestCode);

                            return true;
                        }
                    }
                    else if (permissionList.Contains(Manifest.Permission.ReadPhoneState))
                    {
                        if (!ApplicationStartup.PermissionsSimpleStorage.ReadPhoneStatePopupShown
                            || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ReadPhoneState))
                        {
                            DroidUtilities.DismissAlertDialog(alertDialog);
                            ActivityCompat.RequestPermissions(activity, showPopup.ToArray(), (int)requestCode);
                            // This clears the flag after a phone-state request is sent. Nothing
                            // here sets it back.
                            ApplicationStartup.IsShowActivityRecognitionPopup = false;
                            return true;
                        }
                    }
                    else if (permissionList.Contains(Manifest.Permission.BluetoothScan)
                        || permissionList.Contains(Manifest.Permission.BluetoothConnect))
                    {
                        if (!ApplicationStartup.PermissionsSimpleStorage.BluetoothPopupShown
                            || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothScan)
                            || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.BluetoothConnect))
                        {
                            DroidUtilities.DismissAlertDialog(alertDialog);
                            ActivityCompat.RequestPermissions(activity, showPopup.ToArray(), (int)requestCode);

                            return true;
                        }
                    }
                    else if (permissionList.Contains(Manifest.Permission.PostNotifications))
                    {
                        if (!ApplicationStartup.PermissionsSimpleStorage.NotificationPopupShown
                            || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.PostNotifications))
                        {
                            DroidUtilities.DismissAlertDialog(alertDialog);
                            ActivityCompat.RequestPermissions(activity, showPopup.ToArray(), (int)requestCode);

                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("PermissionHelper : OnAllowClick", ex.Message, LogType.Exception);
            }
            // This always returns true, even when no request was sent or an exception was logged,
            // so the caller cannot tell whether a system request is pending.
            return true;
        }

        /// <summary>
        /// Handles the Update Settings button of the precise or background dialog. It counts the
        /// answer, then sends the matching system request in-app if the system can still show it.
        /// Otherwise it opens the app details page in settings. isFromPreciseLocation selects which
        /// counter and which permission are used, and the result is always true.
        /// </summary>
        public static bool OnSettingClick(AlertDialog alertDialog, Activity activity, bool isFromPreciseLocation = false)
        {
            try
            {
                DroidUtilities.DismissAlertDialog(alertDialog);
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());
                // This counter limits the "Update Settings" dialogs. PermissionPopup and
                // RemindMeNextTime show the precise or background dialog only while its count is
                // below 2, so each dialog appears at most twice.
                if (isFromPreciseLocation)
                    ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupCount += 1;
                else
                    ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupCount += 1;
                // The count is saved before any branch returns, so a click that leads to a system
                // request still counts as one showing.
                SimpleStorage.EditGroup("MkMobileStorage").Put("PermissionsSimpleStorage", ApplicationStartup.PermissionsSimpleStorage);
                // Above Q, the first time through (or while the system still offers a rationale),
                // background location is requested in-app. After that, the app settings page is
                // opened below, because the system would no longer show its own prompt.
                if ((int)global::Android.OS.Build.VERSION.SdkInt > (int)BuildVersionCodes.Q && !isFromPreciseLocation)
                {
                    if (!ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupShown || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessBackgroundLocation))
                    {
                        // Marked as shown before the request goes out. The next time through, if
                        // there is no rationale, this falls to the settings page instead.
                        ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupShown = true;
                        SimpleStorage.EditGroup("MkMobileStorage").Put("PermissionsSimpleStorage", ApplicationStartup.PermissionsSimpleStorage);
                        var permissionsToRequest = new List<string>(){
                        Manifest.Permission.AccessBackgroundLocation
                        };
                        ActivityCompat.RequestPermissions(activity, permissionsToRequest.ToArray(), (int)PermissionRequestCode.BackgroundLocation);
                        return true;
                    }
                }
                else if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S && isFromPreciseLocation)
                {
                    if (!ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupShown || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
                    {
                        ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupShown = true;
                        SimpleStorage.EditGroup("MkMobileStorage").Put("PermissionsSimpleStorage", ApplicationStartup.PermissionsSimpleStorage);
                        var permissionsToRequest = new List<string>(){
                            Manifest.Permission.AccessFineLocation
                        };
                        // Sent under PreciseLocation rather than the original dialog's code, so
                        // its results arrive with that code.
                        ActivityCompat.RequestPermissions(activity, permissionsToRequest.ToArray(), (int)PermissionRequestCode.PreciseLocation);
                        return true;
                    }
                }

                // This is the fallback when no system request was sent: it opens this app's
                // details page in system settings. NewTask is set because the intent is started
                // from the application context rather than from an activity.
                Intent intent = new Intent();
                intent.SetAction(Android.Provider.Settings.ActionApplicationDetailsSettings);
                Uri uri = Uri.FromParts("package", global::Android.App.Application.Context.PackageName, null);
                intent.SetData(uri);
                intent.SetFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
                return true;
            }

            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnSettingClick", ex.Message, LogType.Exception);
            }
            // Reached only after a logged exception, and the caller still gets true.
            return true;
        }


        //Remind me next time
        public static bool RemindMeNextTime(AlertDialog alertDialog, Activity activity, PermissionRequestCode requestCode, bool isFromLocationPopup = false, bool isFromBluetooth = false)
        {
            try
            {
                // Handles Not Now on the Allow/Not Now dialogs. It closes the dialog and may open
                // the next dialog in the sequence. It writes no flag of its own for the dialog
                // just closed.
                DroidUtilities.DismissAlertDialog(alertDialog);
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                // Camera and show-mode dialogs end without chaining to another prompt and without
                // reading storage.
                if (requestCode == PermissionRequestCode.ScanBarCode || requestCode == PermissionRequestCode.OTPScanBarCode || requestCode == PermissionRequestCode.ShowModeOnOff)
                    return true;

                ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());

                // Below Q there is no activity-recognition permission, so it counts as already
                // shown, which keeps the step-detector dialog out of the chain.
                var isActivityPopupShown = (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q ? ApplicationStartup.PermissionsSimpleStorage.ActivityPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ActivityRecognition) : true;
                var isReadPhoneStatePopupShown = ApplicationStartup.PermissionsSimpleStorage.ReadPhoneStatePopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ReadPhoneState);
                var isLocationPopupShown = ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation);
                var isNotificationPopupShown = ApplicationStartup.PermissionsSimpleStorage.NotificationPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.PostNotifications);
                // Checked once here, even when the branch taken does not use it.
                var isGaldarixAlertAppInstalled = DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", activity);
                // After "Not Now" on Bluetooth, the user is led through location prompts in the
                // order foreground, then precise, then background. Once both location counters are
                // used up, the offer to install the companion alert app comes next. The Location
                // and AllPermissions flows are excluded, presumably because they chain their own
                // prompts.
                if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S && isFromBluetooth && requestCode != PermissionRequestCode.AllPermissions && requestCode != PermissionRequestCode.Location)
                {
                    if (!HasForegroundLocationPermission())
                    {
                        // Shown when the location dialog has never been recorded, when it has not
                        // been firmly declined (the coarse rationale is still offered), or when
                        // the fine rationale is offered. It uses CurrentLocation as the code, so
                        // that dialog's own Not Now comes back here with isFromLocationPopup set.
                        if (!ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown || !isLocationPopupShown || activity.ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
                            ShowForegroundLocationPopup(activity, PermissionRequestCode.CurrentLocation);
                    }
                    else if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) != 0)
                    {
                        if (ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupCount < 2)
                        {

                            ShowPreciseLocationPopup(activity);

                        }
                    }
                    else if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessBackgroundLocation) != 0)
                    {
                        if (ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupCount < 2)
                        {
                            ShowBackgroundLocationPopup(activity);
                        }
                        else if (!isGaldarixAlertAppInstalled)
                        {
                            DroidUtilities.GaldarixAlertInstallPopup(activity);
                        }
                    }
                }
                else if (isFromLocationPopup
                    && !isActivityPopupShown
                    && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q
                    && requestCode != PermissionRequestCode.AllPermissions
                    && requestCode != PermissionRequestCode.Location
                    && !HasActivityRecognitionPermission())
                {
                    ShowStepDetectorPopup(activity, PermissionRequestCode.StepDetector);
                }
                else if (!HasReadPhoneStatePermission()
                    && !isReadPhoneStatePopupShown
                    && requestCode != PermissionRequestCode.AllPermissions
                    && requestCode != PermissionRequestCode.ReadPhoneState
                    && requestCode != PermissionRequestCode.Location
                    && requestCode != PermissionRequestCode.SimpleNotification)
                {
                    ShowPhoneStatePermissionPopup(activity, PermissionRequestCode.ReadPhoneState);
                }
                else if (!HasNotificationPermission()
                    && !isNotificationPopupShown
                    && requestCode != PermissionRequestCode.SimpleNotification
                    && requestCode != PermissionRequestCode.Location)
                {
                    ShowNotificationPopup(activity, PermissionRequestCode.SimpleNotification);
                }
                else if (!isGaldarixAlertAppInstalled)
                {
                    DroidUtilities.GaldarixAlertInstallPopup(activity);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("RemindMeNextTime", ex.Message, LogType.Exception);
            }


            return true;
        }

        //Don't Remind Me again
        public static bool DontRemind(AlertDialog alertDialog, Activity activity, string permission, bool isFromBackgroundLocationPopup = false, bool isFromPreciseLocationPopup = false)
        {
            // Handles No Thanks on the precise and background dialogs. It adds one to the matching
            // counter, then opens the next dialog in the sequence. The permission argument picks
            // the chain; any value other than fine or background location only updates counters.
            try
            {
                DroidUtilities.DismissAlertDialog(alertDialog);
                SimpleStorage.SetContext(global::Android.App.Application.Context);

                ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());
                if (isFromPreciseLocationPopup)
                {
                    // Each branch saves the incremented count and then reads the object back.
                    // ApplicationStartup.PermissionsSimpleStorage therefore holds what is in
                    // storage before the checks below are made.
                    ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupCount = ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupCount + 1;
                    SimpleStorage.EditGroup("MkMobileStorage").Put("PermissionsSimpleStorage", ApplicationStartup.PermissionsSimpleStorage);
                    ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());
                }
                if (isFromBackgroundLocationPopup)
                {
                    ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupCount = ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupCount + 1;
                    SimpleStorage.EditGroup("MkMobileStorage").Put("PermissionsSimpleStorage", ApplicationStartup.PermissionsSimpleStorage);
                    ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.PermissionsSimpleStorage>("PermissionsSimpleStorage", new Model.PermissionsSimpleStorage());
                }
                var isReadPhoneStatePopupShown = ApplicationStartup.PermissionsSimpleStorage.ReadPhoneStatePopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ReadPhoneState);
                var isActivityPopupShown = ApplicationStartup.PermissionsSimpleStorage.ActivityPopupShown && !activity.ShouldShowRequestPermissionRationale(Manifest.Permission.ActivityRecognition);
                // Below Q there is no separate background permission, so it counts as already
                // handled. From Q upward, it counts as handled once two background dialogs have
                // been answered.
                var isBackgroundLocationPopupShown = (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q ? ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupCount >= 2 : true;

                // Declining precise location moves on to background location, then the step
                // detector, phone state, notifications and finally the alert app install offer.
                // Declining background location skips the first of these steps.
                if (permission == Manifest.Permission.AccessFineLocation)
                {
                    // HasLocationPermission requires the background grant from Q upward, so this
                    // check is true while background location is still missing.
                    if (!isBackgroundLocationPopupShown && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q && !HasLocationPermission())
                    {
                        // For example, after the first No Thanks on background the counter is 1,
                        // so a later precise No Thanks still offers the background dialog here.
                        ShowBackgroundLocationPopup(activity);
                    }
                    else if (!isActivityPopupShown && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q
                        && !HasActivityRecognitionPermission())
                    {
                        ShowStepDetectorPopup(activity, PermissionRequestCode.StepDetector);
                    }
                    else if (!isReadPhoneStatePopupShown && !HasReadPhoneStatePermission())
                    {
                        ShowPhoneStatePermissionPopup(activity, PermissionRequestCode.ReadPhoneState);
                    }
                    else if (!HasNotificationPermission()
                     && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu)
                    {
                        ShowNotificationPopup(activity, PermissionRequestCode.SimpleNotification);
                    }

                    else if (!DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", activity))
                    {
                        DroidUtilities.GaldarixAlertInstallPopup(activity);
                    }
                }
                // A separate if rather than else-if. Since permission cannot equal both strings,
                // at most one of the two chains runs.
                if (permission == Manifest.Permission.AccessBackgroundLocation)
                {
                    if (!isActivityPopupShown && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q
                        && !HasActivityRecognitionPermission())
                    {
                        ShowStepDetectorPopup(activity, PermissionRequestCode.StepDetector);
                    }
                    else if (!isReadPhoneStatePopupShown && !HasReadPhoneStatePermission())
                    {
                        ShowPhoneStatePermissionPopup(activity, PermissionRequestCode.ReadPhoneState);
                    }
                    else if (!HasNotificationPermission()
                     && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu)
                    {
                        ShowNotificationPopup(activity, PermissionRequestCode.SimpleNotification);
                    }
                    else if (!DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", activity))
                    {
                        DroidUtilities.GaldarixAlertInstallPopup(activity);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("PermissionHelper : DontRemind", ex.Message, LogType.Exception);
            }
            return true;
        }

        //Info On Location Services FAQ
        public static bool OnLocationServicesFAQClick(AlertDialog alertDialog, Activity activity)
        {
            // Opens the FAQ screen in place of the current content. The activity has to be an
            // AndroidX FragmentActivity; otherwise the cast below throws and the exception is
            // logged.
            try
            {
                // This flag is set before the FAQ screen opens, and the location dialogs set it
                // back to false when they are shown. The code that reads it is outside this class.
                ApplicationStartup.IsShowLocationPopup = true;
                DroidUtilities.DismissAlertDialog(alertDialog);
                var newFragment = new Fragments.FAQFragment();
                var transaction = ((AndroidX.Fragment.App.FragmentActivity)activity).SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.content_frame, newFragment);
                // Added to the back stack, so Back returns to the screen that showed the dialog.
                transaction.AddToBackStack("Location Services FAQs");
                // CommitAllowingStateLoss lets the transaction go through even if the activity has
                // already saved its state, when a normal Commit would throw. The cost is that the
                // change can be lost if the activity is restored.
                transaction.CommitAllowingStateLoss();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnLocationServicesFAQClick", ex.Message, LogType.Exception);
            }
            return true;
        }

        /// <summary>
        /// Shows the step-detector dialog on the calling thread and without its own try block,
        /// unlike the location, camera and Bluetooth dialogs. Callers therefore need to be on the
        /// UI thread, and exceptions reach them. Allow always requests with the StepDetector code,
        /// while Not Now passes the caller's requestCode on to RemindMeNextTime.
        /// </summary>
        public static void ShowStepDetectorPopup(Activity activity, PermissionRequestCode requestCode)
        {
            AlertDialog alertDialog = null;
            DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.ActivityPopupTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.ActivityPopupMessage).TrimEnd(), "Not Now", ConstantMessages.Allow, PopupType.ActivityRecognized, ref alertDialog,
                    () => RemindMeNextTime(alertDialog, activity, requestCode),
                    () => OnAllowClick(alertDialog, activity, PermissionRequestCode.StepDetector, KPActivityPermission()), null);
            BaseAlertDialog = alertDialog;
        }
        /// <summary>
        /// Posts to the UI thread, so it can be called from any thread and returns before the
        /// dialog is built; BaseAlertDialog is set only once the posted action runs. From S, the
        /// message uses the variant text for that release. Not Now goes to RemindMeNextTime with
        /// isFromLocationPopup set, Allow goes to OnAllowClick with a fresh KPLocationPermission
        /// list, and the third action opens the FAQ.
        /// </summary>
        public static void ShowForegroundLocationPopup(Activity activity, PermissionRequestCode requestCode)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    ApplicationStartup.IsShowLocationPopup = false;
                    AlertDialog alertDialog = null;
                    DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.LocationPopupTitle, (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S ? EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.LocationPopupMessage38).TrimEnd() : EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.LocationPopupMessage).TrimEnd(), "Not Now", ConstantMessages.Allow, PopupType.Location, ref alertDialog,
                    () => RemindMeNextTime(alertDialog, activity, requestCode, true),
                    () => OnAllowClick(alertDialog, activity, requestCode, KPLocationPermission()), () => OnLocationServicesFAQClick(alertDialog, activity));
                    BaseAlertDialog = alertDialog;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ShowForegroundLocationPopup", ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Same as ShowForegroundLocationPopup except for the message text, which PermissionPopup
        /// chooses below Q.
        /// </summary>
        public static void ShowForegroundLocationPopupLessThanQ(Activity activity, PermissionRequestCode requestCode)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    ApplicationStartup.IsShowLocationPopup = false;
                    AlertDialog alertDialog = null;
                    DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.LocationPopupTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.LocationPopupMessageMLessThanQ).TrimEnd(), "Not Now", ConstantMessages.Allow, PopupType.Location, ref alertDialog,
                    () => RemindMeNextTime(alertDialog, activity, requestCode, true),
                    () => OnAllowClick(alertDialog, activity, requestCode, KPLocationPermission()), () => OnLocationServicesFAQClick(alertDialog, activity));
                    BaseAlertDialog = alertDialog;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ShowForegroundLocationPopupLessThanQ", ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// The camera list is built once per dialog and captured by the Allow action. OnAllowClick
        /// acts on it only under the two barcode codes.
        /// </summary>
        public static void ShowCameraPermissionPopup(Activity activity, PermissionRequestCode requestCode)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    AlertDialog alertDialog = null;
                    var permissionList = new List<string>()
                    {
                        Manifest.Permission.Camera
                    };
                    DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.CameraPopupTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.CameraPopupMessage).TrimEnd(), "Not Now", ConstantMessages.Allow, PopupType.Camera, ref alertDialog,
                    () => RemindMeNextTime(alertDialog, activity, requestCode),
                    () => OnAllowClick(alertDialog, activity, requestCode, permissionList), null);
                    BaseAlertDialog = alertDialog;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ShowCameraPermissionPopup", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Does nothing when phone state is already granted. Not Now always passes ReadPhoneState,
        /// while Allow keeps the caller's code, which from PermissionPopup can be ShowModeOnOff.
        /// </summary>
        public static void ShowPhoneStatePermissionPopup(Activity activity, PermissionRequestCode permissionRequestCode)
        {
            if (HasReadPhoneStatePermission())
                return;

            AlertDialog alertDialog = null;
            DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.ReadPhoneStatePopupTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.ReadPhoneStatePopupMessage).TrimEnd(), "Not Now", ConstantMessages.Allow, PopupType.ReadPhoneState, ref alertDialog,
            () => RemindMeNextTime(alertDialog, activity, PermissionRequestCode.ReadPhoneState),
            () => OnAllowClick(alertDialog, activity, permissionRequestCode, KPReadPhoneStatePermission()), null);
            BaseAlertDialog = alertDialog;
        }

        /// <summary>
        /// No Thanks goes to DontRemind for background location, and Update Settings goes to
        /// OnSettingClick in background mode.
        /// </summary>
        public static void ShowBackgroundLocationPopup(Activity activity)
        {
            AlertDialog alertDialog = null;
            DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.BackgroundLocationPopupTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.BackgroundLocationPopupMessage).TrimEnd(), ConstantMessages.NoThanks, ConstantMessages.UpdateSettings, PopupType.RemindMe, ref alertDialog,
                    () => DontRemind(alertDialog, activity, Manifest.Permission.AccessBackgroundLocation, true),
                    () => OnSettingClick(alertDialog, activity), null);
            BaseAlertDialog = alertDialog;
            // The "shown" flag is saved as soon as the dialog is displayed, whichever button is
            // then pressed. It relies on ApplicationStartup.PermissionsSimpleStorage already being
            // loaded, which every caller here does first.
            ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupShown = true;
            SimpleStorage.EditGroup("MkMobileStorage").Put("PermissionsSimpleStorage", ApplicationStartup.PermissionsSimpleStorage);
        }

        /// <summary>
        /// Shares the title and buttons of the background dialog but sends both answers down the
        /// precise path. Unlike the background dialog, it stores no shown flag here; OnSettingClick
        /// sets PreciseLocationPopupShown when it sends the request.
        /// </summary>
        public static void ShowPreciseLocationPopup(Activity activity)
        {
            AlertDialog alertDialog = null;
            DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.BackgroundLocationPopupTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.PreciseLocationPopupMessage).TrimEnd(), ConstantMessages.NoThanks, ConstantMessages.UpdateSettings, PopupType.RemindMe, ref alertDialog,
                    () => DontRemind(alertDialog, activity, Manifest.Permission.AccessFineLocation, false, true),
                    () => OnSettingClick(alertDialog, activity, true), null);
            BaseAlertDialog = alertDialog;
        }

        /// <summary>
        /// Not Now passes isFromBluetooth, which on S and later leads RemindMeNextTime into the
        /// location chain. Allow requests scan and connect, and requests nothing below S.
        /// </summary>
        public static void ShowBluetoothPermissionPopup(Activity activity, PermissionRequestCode requestCode)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    AlertDialog alertDialog = null;
                    DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.BlueToothPopUpTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.BlueToothPopUpMessage).TrimEnd(), "Not Now", ConstantMessages.Allow, PopupType.Bluetooth, ref alertDialog,
                    () => RemindMeNextTime(alertDialog, activity, requestCode, false, true),
                    () => OnAllowClick(alertDialog, activity, requestCode, KPBluetoothPermission()), null);
                    BaseAlertDialog = alertDialog;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ShowBluetoothPermissionPopup", ex.Message, LogType.Exception);
                }
            });
        }
        #endregion

        #region Private method
        /// <summary>
        /// Returns false for each permission not yet granted and adds it to permissionsList. Below
        /// M, everything counts as granted and the list is left untouched.
        /// </summary>
        private static bool HasPermission(List<string> permissionsList, string permission, Activity activity)
        {
            // Below M, permissions are granted at install, so everything counts as held and
            // nothing is added to the list.
            if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.M)
            {
                return true;
            }

            // 0 is the granted value. Any other result, including denied (-1), counts as missing.
            if (activity.CheckSelfPermission(permission) != 0)
            {
                permissionsList.Add(permission);

                // The result of this call is discarded.
                activity.ShouldShowRequestPermissionRationale(permission);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false as soon as any result equals -1, which is the denied value. Missing or
        /// empty arrays count as granted. An exception, such as grantResults being shorter than
        /// permissions, is logged and leaves whatever was set before it.
        /// </summary>
        public static bool HasPermissionGivenByUser(string[] permissions, Permission[] grantResults)
        {
            var hasPermission = true;

            try
            {
                // A null permissions array makes the comparison with null false, so the loop does
                // not run and the result stays true.
                for (int i = 0; i < permissions?.Length; i++)
                {
                    // Permission.Denied is -1. A null grantResults gives a null value, which
                    // Convert.ToInt16 turns into 0, so it counts as granted. For example, results
                    // of Granted then Denied stop at index 1 and return false.
                    if (Convert.ToInt16(grantResults?[i]) == -1)
                    {
                        hasPermission = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HasPermissionGivenByUser", ex.Message, LogType.Exception);
            }

            return hasPermission;
        }


        /// <summary>
        /// From Q upward, this means background location plus coarse or fine. Below Q, coarse or
        /// fine is enough. Foreground-only access on Q or later returns false.
        /// </summary>
        public static bool HasLocationPermission()
        {
            try
            {
                if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.M)
                {
                    return true;
                }
                else if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessBackgroundLocation) == Permission.Granted && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Q
                    && (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Permission.Granted
                  || global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Permission.Granted))
                {
                    return true;
                }
                else if ((global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Permission.Granted
                  || global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Permission.Granted)
                 && (int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.Q)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HasLocationPermission", ex.Message, LogType.Exception);
            }

            // Also the result when Application.Context is null on M or later, since every
            // comparison is then false, and after a logged exception.
            return false;
        }


        /// <summary>
        /// True when coarse or fine is granted, so approximate location alone counts, and a missing
        /// background grant does not matter. PermissionPopup and RemindMeNextTime use it to pick
        /// the foreground dialog before the precise and background ones.
        /// </summary>
        public static bool HasForegroundLocationPermission()
        {
            try
            {
                if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.M)
                {
                    return true;
                }
                else if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Permission.Granted
                 || global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Permission.Granted)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HasForegroundLocationPermission", ex.Message, LogType.Exception);
            }

            return false;
        }

        /// <summary>
        /// Returns false only on S and later when coarse location is granted without fine, that is,
        /// when the user chose approximate location. Below S, and when neither permission is
        /// granted, it returns true.
        /// </summary>
        public static bool HasPreciseLocation()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.S)
            {
                return true;
            }
            if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Permission.Granted
                      && global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.AccessFineLocation) != Permission.Granted
                      && (int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Below Q, activity recognition needs no runtime grant, so it counts as held. A null
        /// Application.Context gives false on Q and later.
        /// </summary>
        public static bool HasActivityRecognitionPermission()
        {
            try
            {
                if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.Q)
                {
                    return true;
                }
                else if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.ActivityRecognition) == Permission.Granted)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HasActivityRecognitionPermission", ex.Message, LogType.Exception);
            }

            return false;
        }
        /// <summary>
        /// No release check: the result is the current grant of phone state. It is false when
        /// Application.Context is null or the call throws.
        /// </summary>
        public static bool HasReadPhoneStatePermission()
        {
            try
            {
                if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.ReadPhoneState) == Permission.Granted)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HasReadPhoneStatePermission", ex.Message, LogType.Exception);
            }

            return false;
        }
        /// <summary>
        /// Below S, Bluetooth needs no runtime grant. On S and later, both scan and connect are
        /// needed.
        /// </summary>
        public static bool HasBluetoothPermission()
        {
            try
            {
                if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.S)
                {
                    return true;
                }
                else if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.S)
                {
                    if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.BluetoothScan) == Permission.Granted
                        && global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.BluetoothConnect) == Permission.Granted)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HasLocationPermission", ex.Message, LogType.Exception);
            }
            return false;
        }

        /// <summary>
        /// A new one-entry list each call, with no release check of its own.
        /// </summary>
        public static List<string> KPNotificationPermission()
        {
            var permission = new List<string>()
            {
                Manifest.Permission.PostNotifications
            };
            return permission;
        }
        /// <summary>
        /// Below Tiramisu, notifications need no runtime grant, so they count as held.
        /// </summary>
        public static bool HasNotificationPermission()
        {
            try
            {
                if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.Tiramisu)
                {
                    return true;
                }
                else if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu)
                {
                    if (global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.PostNotifications) == Permission.Granted
                        && global::Android.App.Application.Context?.CheckSelfPermission(Manifest.Permission.PostNotifications) == Permission.Granted)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HasNotificationPermission", ex.Message, LogType.Exception);
            }
            return false;
        }
        /// <summary>
        /// Each caller in this class calls this only when HasNotificationPermission is false, which
        /// happens only from Tiramisu, so the method has no release check of its own. Both buttons
        /// keep the caller's code.
        /// </summary>
        public static void ShowNotificationPopup(Activity activity, PermissionRequestCode permissionRequestCode)
        {
            AlertDialog alertDialog = null;
            var permissionList = new List<string>()
            {
                Manifest.Permission.PostNotifications
            };
            DroidUtilities.ShowAlertWithImage(activity, ConstantMessages.NotificationPopupTitle, EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.NotificationPopupMessage).TrimEnd(), "Not Now", ConstantMessages.Allow, PopupType.Notification, ref alertDialog,
                    () => RemindMeNextTime(alertDialog, activity, permissionRequestCode),
                    () => OnAllowClick(alertDialog, activity, permissionRequestCode, permissionList), null);
            BaseAlertDialog = alertDialog;
        }
        #endregion
    }
}
