using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.BleHelper;
using quabeRa.BroadcastReceivers;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using AlertDialog = Android.App.AlertDialog;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.Fragments
{
    /// <summary>
    /// The main screen of a Bluetooth user: a tile for the reader the phone is near (tap it to
    /// unlock), or the Bluetooth-off, no-door and no-reader-assigned states, the alert tile, the
    /// smart elevator panel and the access (questionnaire) header. The BLE service feeds it through
    /// the service data broadcast while it is in front.
    /// </summary>
    public class HomeFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Seconds a reader tile stays up after its reader was last reported, so a pause between
        /// two scan windows does not blank it.
        /// </summary>
        private const int TileHoldSeconds = 10;

        #region Shared state
        /// <summary>
        /// Set while the app scans for a beacon or reader to send an alert to.
        /// </summary>
        public static bool IsBeaconScanning { get; set; }

        /// <summary>
        /// Set when the next reader found should receive an alert (doorAction) instead of a credential.
        /// </summary>
        public static bool IsAlertSend { get; set; }

        /// <summary>
        /// Set once an alert or presence has reached a reader or beacon.
        /// </summary>
        public static bool IsAlertOrPresence { get; set; }

        /// <summary>
        /// Set while an emergency report waits for the incident commander's approval.
        /// </summary>
        public static bool IsEmergencyPendingForApproval { get; set; }

        /// <summary>
        /// Set when the alert flow was started from the alert icon, so alert registration goes on to
        /// sending the alert.
        /// </summary>
        public static bool IsAlertIcon { get; set; }

        /// <summary>
        /// Cleared when an alert is written to a reader.
        /// </summary>
        public static bool IsDragComplete { get; set; }

        /// <summary>
        /// True when hands-free floor selection is subscribed, so the elevator panel is shown.
        /// </summary>
        public static bool isElevatorEnabled;

        /// <summary>
        /// The alert action the next reader receives while IsAlertSend is set.
        /// </summary>
        public static DoorAction doorAction;

        /// <summary>
        /// The reader whose tile is shown, null when no tile is shown.
        /// </summary>
        public static BleReaderDetails readerToDisplay;
        #endregion

        #region Views
        public static RelativeLayout _rLayoutBtOn;
        public static RelativeLayout _rLayoutBtOff;
        public static RelativeLayout _rLayoutNoDoor;
        public static RelativeLayout _rLayoutHomeCenter;
        public static FrameLayout frameReaderTileLayout;
        public static RelativeLayout readerTile;
        public static ImageView imglock;
        public static TextView readerDescription;
        public static RelativeLayout gridCenterFailed;
        public static TextView txtAccessDenied;
        public static TextView txtSystemAdmin;
        public static LinearLayout lGaldarixAlert;
        public static RelativeLayout footer;
        public static FrameLayout frameElevatorLayout;
        public static LinearLayout lPickerDialog;
        public static ImageView helpview;
        public static TextView elevhelp;
        private static TextView txtNoDoor;
        private static TextView txtNoDoorDesc;
        private static LinearLayout lLayoutNoAccess;
        private static TextView txtFloor;

        public LinearLayout homeHeaderAccessLayout;
        public TextView home_header_access_textView;
        public TextView home_header_access_date_textView;
        public ImageView home_header_access_imageView;
        public LinearLayout accessBannerLayout;
        public ImageView _imgSourceAlert;
        public ImageButton _imgGlimpse;
        public ImageButton _imgMyGaldarix;
        #endregion

        /// <summary>
        /// The home screen whose views the static members show, null before the first one is made.
        /// </summary>
        private static HomeFragment currentInstance;
        private static AndroidX.Fragment.App.DialogFragment dialogFragment;
        private ServiceDataReceiver serviceDataReceiver;
        private iBeaconDataReceiver beaconDataReceiver;
        private AlertDialog locationAlertDialog;
        private Dialog popupQuestionnaireDialog;
        private QuestionnaireDetails questionnaireDetails;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_home, container, false);
            currentInstance = this;
            if (Arguments != null && Arguments.GetBoolean("isExit"))
            {
                ShowExitAlert();
            }

            MainActivity.SetLightBg(false);
            MainActivity.Footervisibility(true);
            MainActivity.SetIconToolbar(1);
            MainActivity.Toolbarcolor(false);
            MainActivity.HomeOrServiceSelcetion(1);
            SimpleStorage.SetContext(Android.App.Application.Context);

            homeHeaderAccessLayout = view.FindViewById<LinearLayout>(Resource.Id.home_header_access_layout);
            home_header_access_textView = view.FindViewById<TextView>(Resource.Id.home_header_access_textView);
            home_header_access_date_textView = view.FindViewById<TextView>(Resource.Id.home_header_access_date_textView);
            home_header_access_imageView = view.FindViewById<ImageView>(Resource.Id.home_header_access_imageView);
            accessBannerLayout = view.FindViewById<LinearLayout>(Resource.Id.access_status_layout);

            _rLayoutBtOn = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutHomeBT_ON);
            _rLayoutBtOff = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutHomeBT_OFF);
            _rLayoutNoDoor = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutHomeNoDoor);
            _rLayoutHomeCenter = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutHomeCenter);
            txtNoDoor = view.FindViewById<TextView>(Resource.Id.txtViewNoDoor);
            txtNoDoorDesc = view.FindViewById<TextView>(Resource.Id.txtViewNoDoorDesc);
            lLayoutNoAccess = view.FindViewById<LinearLayout>(Resource.Id.lLayoutNoAccess);
            frameReaderTileLayout = view.FindViewById<FrameLayout>(Resource.Id.frame_ble_layout);
            readerTile = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutCenter);
            imglock = view.FindViewById<ImageView>(Resource.Id.imgViewLockCenter);
            readerDescription = view.FindViewById<TextView>(Resource.Id.txtViewReaderNameCenter);
            gridCenterFailed = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutFailed);
            txtAccessDenied = view.FindViewById<TextView>(Resource.Id.txtAccessDenie);
            txtSystemAdmin = view.FindViewById<TextView>(Resource.Id.txtSystemaAministratorAccess);
            lGaldarixAlert = view.FindViewById<LinearLayout>(Resource.Id.GaldarixAlert);
            _imgSourceAlert = view.FindViewById<ImageView>(Resource.Id.imgSourceAlert);
            frameElevatorLayout = view.FindViewById<FrameLayout>(Resource.Id.frame_elevator_layout);
            lPickerDialog = view.FindViewById<LinearLayout>(Resource.Id.PickerDialogCalled);
            helpview = view.FindViewById<ImageView>(Resource.Id.elevatorhelp);
            elevhelp = view.FindViewById<TextView>(Resource.Id.textElevatorHelp);
            txtFloor = view.FindViewById<TextView>(Resource.Id.txtFLoor);

            // The footer with the Glimpse and myGaldarix buttons belongs to MainActivity.
            footer = MainActivity._rLayoutFooter;
            _imgGlimpse = MainActivity._imgGlimpse;
            _imgMyGaldarix = MainActivity._imgMyGaldarix;

            // The stored subscriptions, as the BLE service may not have loaded them yet.
            isElevatorEnabled = DroidUtilities.ShowElevatorPreferences();
            frameElevatorLayout.Visibility = isElevatorEnabled ? ViewStates.Visible : ViewStates.Gone;

            SetViewTypeFace();
            ShowNoDoorTile();

            if (!lGaldarixAlert.HasOnClickListeners)
            {
                lGaldarixAlert.Click += GaldarixAlert_Click;
            }
            if (!lPickerDialog.HasOnClickListeners)
            {
                lPickerDialog.Click += PickerDialogCalled_Click;
            }
            ApplicationStartup.objHomeFragmentHelper.SetReaderTileClick(this);
            DroidUtilities.setAccessStatusData(this);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            try
            {
                currentInstance = this;
                ApplicationStartup.IsHomeScreenInFront = true;
                serviceDataReceiver ??= new ServiceDataReceiver(true);
                beaconDataReceiver ??= new iBeaconDataReceiver();
                DroidUtilities.RegisterBroadcastReceiver(Activity, serviceDataReceiver, new IntentFilter(DroidBleService.ServiceDataBroadcast));
                DroidUtilities.RegisterBroadcastReceiver(Activity, beaconDataReceiver, new IntentFilter(DroidBleService.iBeaconDataBroadcast));

                UpdateUiAsPerBtState();
                // The home screen scans while it is in front, so the BLE service must run; it
                // does not yet after a first registration, as the app's start found no user.
                DroidUtilities.StartBLEService();
                SetAlertVisibility();
                ApplicationStartup.objHomeFragmentHelper.ShowLocationPopup(locationAlertDialog, this);
                ShowQuestionnaire();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HomeFragment: OnResume", ex.Message, LogType.Exception);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            ApplicationStartup.IsHomeScreenInFront = false;
            DroidUtilities.UnRegisterBrodcastReceiver(Activity, serviceDataReceiver);
            DroidUtilities.UnRegisterBrodcastReceiver(Activity, beaconDataReceiver);
            ApplicationStartup.objHomeFragmentHelper.StopDemoTimer();
        }

        /// <summary>
        /// Asks the server for the questionnaire and shows it when one is due, as on the
        /// non-Bluetooth home screen.
        /// </summary>
        private void ShowQuestionnaire()
        {
            questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", new QuestionnaireDetails());
            int screenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            if (popupQuestionnaireDialog == null)
            {
                popupQuestionnaireDialog = new Dialog(Activity);
                popupQuestionnaireDialog.SetContentView(Resource.Layout.custom_pop_message_layout);
                popupQuestionnaireDialog.SetCancelable(false);
                popupQuestionnaireDialog.Window.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
                popupQuestionnaireDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                DroidUtilities.homeHeaderAccess_Click(Activity, homeHeaderAccessLayout, questionnaireDetails, accessBannerLayout, popupQuestionnaireDialog, this, screenHeight);
            }
            if (popupQuestionnaireDialog.IsShowing)
            {
                popupQuestionnaireDialog.Dismiss();
            }
            DroidUtilities.checkAndShowQuestionnaire(Activity, questionnaireDetails, homeHeaderAccessLayout, accessBannerLayout, popupQuestionnaireDialog, this, screenHeight);
        }

        #region Tiles
        /// <summary>
        /// Shows the tile that fits the Bluetooth state and the stored readers.
        /// </summary>
        public static void UpdateUiAsPerBtState()
        {
            if (currentInstance == null || _rLayoutBtOn == null)
            {
                return;
            }
            ApplicationStartup.objHomeFragmentHelper.UpdateUiAsPerBtState(currentInstance);
        }

        /// <summary>
        /// Shows the Bluetooth-off tile.
        /// </summary>
        public static void ShowBtOffTile()
        {
            if (_rLayoutBtOff == null)
            {
                return;
            }
            readerToDisplay = null;
            _rLayoutBtOn.Visibility = ViewStates.Gone;
            _rLayoutHomeCenter.Visibility = ViewStates.Gone;
            _rLayoutNoDoor.Visibility = ViewStates.Gone;
            _rLayoutBtOff.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Shows that no door is near.
        /// </summary>
        public static void ShowNoDoorTile()
        {
            if (_rLayoutNoDoor == null)
            {
                return;
            }
            readerToDisplay = null;
            _rLayoutBtOn.Visibility = ViewStates.Gone;
            _rLayoutBtOff.Visibility = ViewStates.Gone;
            _rLayoutHomeCenter.Visibility = ViewStates.Visible;
            _rLayoutNoDoor.Visibility = ViewStates.Visible;
            lLayoutNoAccess.Visibility = ViewStates.Gone;
            txtNoDoor.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "No door nearby");
            txtNoDoorDesc.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "Walk up to a door to unlock it.");
        }

        /// <summary>
        /// Shows that no reader is assigned to the user.
        /// </summary>
        public static void ShowNoReaderAssigned()
        {
            if (_rLayoutNoDoor == null)
            {
                return;
            }
            readerToDisplay = null;
            _rLayoutBtOn.Visibility = ViewStates.Gone;
            _rLayoutBtOff.Visibility = ViewStates.Gone;
            _rLayoutNoDoor.Visibility = ViewStates.Gone;
            _rLayoutHomeCenter.Visibility = ViewStates.Visible;
            lLayoutNoAccess.Visibility = ViewStates.Visible;
            txtAccessDenied.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "No readers assigned");
            txtSystemAdmin.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "Please contact your system administrator for access.");
        }

        /// <summary>
        /// Shows the reader the BLE service reported nearest (a door just opened first); with none
        /// reported, the shown tile stays a little while and then gives way to the no-door state.
        /// </summary>
        public static void UpdateReaderData(List<BleReaderDetails> readerList)
        {
            try
            {
                if (_rLayoutBtOn == null)
                {
                    return;
                }
                if (DroidBluetoothManager.Instance?.BluetoothAdapter?.IsEnabled != true)
                {
                    ShowBtOffTile();
                    return;
                }
                var reader = readerList?.Where(x => x != null)
                    .OrderByDescending(x => x.ReaderZone == ReaderZone.SureShot)
                    .ThenByDescending(x => x.CurrentRssi)
                    .FirstOrDefault();
                if (reader == null)
                {
                    if (readerToDisplay != null && readerToDisplay.CarouselUpdateTime.AddSeconds(TileHoldSeconds) > DateTime.Now)
                    {
                        return;
                    }
                    UpdateUiAsPerBtState();
                    return;
                }
                _rLayoutBtOn.Visibility = ViewStates.Visible;
                _rLayoutBtOff.Visibility = ViewStates.Gone;
                _rLayoutNoDoor.Visibility = ViewStates.Gone;
                _rLayoutHomeCenter.Visibility = ViewStates.Gone;
                readerTile.Visibility = ViewStates.Visible;
                imglock.Alpha = 1f;
                readerDescription.Text = reader.Description;
                UpdateTileState(reader, readerTile, imglock, gridCenterFailed);
                readerToDisplay = reader;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HomeFragment: UpdateReaderData", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Draws a reader tile for the reader's zone: green and unlocked once the door opened, blue
        /// when near enough to open, grey further off. A reader the user has no access to shows the
        /// failed panel.
        /// </summary>
        public static void UpdateTileState(BleReaderDetails reader, RelativeLayout tile, ImageView lockImage, RelativeLayout failedLayout)
        {
            if (reader == null || tile == null)
            {
                return;
            }
            switch (reader.ReaderZone)
            {
                case ReaderZone.SureShot:
                    tile.SetBackgroundResource(Resource.Drawable.bg_tile_green);
                    lockImage.SetImageResource(Resource.Drawable.ic_unlock);
                    break;
                case ReaderZone.FastScan:
                    tile.SetBackgroundResource(Resource.Drawable.bg_tile_blue);
                    lockImage.SetImageResource(Resource.Drawable.ic_lock);
                    break;
                default:
                    tile.SetBackgroundResource(Resource.Drawable.bg_tile_gray);
                    lockImage.SetImageResource(Resource.Drawable.ic_lock);
                    break;
            }
            bool hasAccess = reader.IsAssigned || CommonHelper.IsConfigReaderTypeOverlay(reader.ConfigType);
            bool failed = !hasAccess || reader.ReaderZone == ReaderZone.EPAckFailed;
            if (failedLayout != null)
            {
                failedLayout.Visibility = failed ? ViewStates.Visible : ViewStates.Gone;
            }
            if (!hasAccess && txtAccessDenied != null)
            {
                txtAccessDenied.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "No access to this door");
                txtSystemAdmin.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, "Please contact your system administrator for access.");
            }
        }

        /// <summary>
        /// Sets the fonts of the tile texts.
        /// </summary>
        public static void SetViewTypeFace()
        {
            var context = Android.App.Application.Context;
            DroidUtilities.OverrideFonts(context, FontNameEnum.Medium, readerDescription);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Medium, txtAccessDenied);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, txtSystemAdmin);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Medium, txtNoDoor);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Light, txtNoDoorDesc);
        }

        /// <summary>
        /// Makes a tap on the reader tile unlock the shown reader.
        /// </summary>
        public void SetReaderTileClick()
        {
            if (readerTile != null && !readerTile.HasOnClickListeners)
            {
                readerTile.Click += ReaderTile_Click;
            }
        }

        /// <summary>
        /// A tap asks for the app PIN or a fingerprint first when the reader's mode wants it;
        /// otherwise it hands the reader to the BLE service straight away.
        /// </summary>
        private void ReaderTile_Click(object sender, EventArgs e)
        {
            try
            {
                var reader = readerToDisplay;
                if (reader == null || reader.DoorOpenTime.AddSeconds(Constants.DoorWaitTime) > DateTime.Now)
                {
                    return;
                }
                switch (reader.ModeOfOperation)
                {
                    case DoorModeOfOperation.TapWithPin:
                    case DoorModeOfOperation.TapWithFingerprint:
                    case DoorModeOfOperation.Biometric1:
                        ShowTapReaderDialog(reader);
                        break;
                    default:
                        RequestUnlock(reader);
                        break;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HomeFragment: ReaderTile_Click", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// The dialog asks for what the reader's mode wants (PIN, fingerprint, or fingerprint with a
        /// PIN fallback) and calls back once the user is verified.
        /// </summary>
        private void ShowTapReaderDialog(BleReaderDetails reader)
        {
            var tapRdrWithPINFragment = new TapRdrWithPINFragment(reader, reader.ModeOfOperation);
            tapRdrWithPINFragment.OnVailidate += HomeFragment_OnVailidate;
            dialogFragment = tapRdrWithPINFragment;
            dialogFragment.Show(ParentFragmentManager, "fingerprint_auth_fragment");
        }

        /// <summary>
        /// Called by the PIN or fingerprint dialog once the user is verified: the reader is handed
        /// to the BLE service.
        /// </summary>
        private Task<OnValidateResponse> HomeFragment_OnVailidate(int readerId)
        {
            var reader = readerToDisplay?.ReaderId == readerId ? readerToDisplay
                : DroidBleService.CustomReaderWhiteList?.FirstOrDefault(x => x.ReaderId == readerId);
            if (reader == null)
            {
                return Task.FromResult(new OnValidateResponse { IsSuccess = false, Message = "The door is no longer nearby." });
            }
            Activity?.RunOnUiThread(() => RequestUnlock(reader));
            return Task.FromResult(new OnValidateResponse { IsSuccess = true, Message = "Done" });
        }

        /// <summary>
        /// Stores the reader as the selected one; the BLE service sends the credential to it the
        /// next time it sees it, and the tile turns green once the door opened.
        /// </summary>
        private static void RequestUnlock(BleReaderDetails reader)
        {
            SimpleStorage.SetContext(Android.App.Application.Context);
            SimpleStorage.EditGroup("MkMobileStorage").Put<int>("SelectedReaderId", reader.ReaderId);
            DroidBleService.ReaderTileClickedTime = DateTime.Now;
            if (imglock != null)
            {
                imglock.Alpha = 0.5f;
            }
            DroidUtilities.LogAnalytics("HomeFragment: RequestUnlock", $"reader {reader.ReaderId} tapped", LogType.Info);
        }
        #endregion

        #region Alert
        /// <summary>
        /// Shows the alert tile while an alert module is subscribed and the phone is inside a
        /// building's geofence.
        /// </summary>
        public static void SetAlertVisibility()
        {
            if (lGaldarixAlert == null)
            {
                return;
            }
            SimpleStorage.SetContext(Android.App.Application.Context);
            var storage = SimpleStorage.EditGroup(Constants.StorageName);
            bool isAlertEnabled = storage.Get(Constants.CommonConstants.EmcEnabled, false) || storage.Get(Constants.CommonConstants.IsInstAlertEnabled, false);
            bool isInsideGeofence = storage.Get(Constants.CommonConstants.InsideGeofence, false);
            lGaldarixAlert.Visibility = isAlertEnabled && isInsideGeofence ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The alert tile opens the alert app, or offers to install it.
        /// </summary>
        private void GaldarixAlert_Click(object sender, EventArgs e)
        {
            try
            {
                if (DroidUtilities.isAlertPackageInstalledOnThisDevice(DroidUtilities.ALERT_PACKAGE_NAME, Activity))
                {
                    DroidUtilities.DeepLinkingtoGaldarixAlert(Activity);
                }
                else
                {
                    DroidUtilities.GaldarixAlertInstallPopup(Activity);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HomeFragment: GaldarixAlert_Click", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Moves the stored alert sequence number on (1, 2, 3, 1 …), so a reader can tell a new
        /// alert from a repeated one.
        /// </summary>
        public static void ChangeSequenceNumber()
        {
            SimpleStorage.SetContext(Android.App.Application.Context);
            int sequenceNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("SequenceNumber", 3);
            SimpleStorage.EditGroup("MkMobileStorage").Put<int>("SequenceNumber", (sequenceNumber % 3) + 1);
        }

        /// <summary>
        /// Makes the BLE service scan now, so the alert set in doorAction reaches the next reader.
        /// </summary>
        public static void BeaconScanning()
        {
            try
            {
                if (!DroidUtilities.IsBleServiceRunning(Android.App.Application.Context))
                {
                    DroidUtilities.StartBLEService();
                    return;
                }
                DroidBleService.SetScanTimer(10, Timeout.Infinite);
                DroidBleService.SetDoorTimer(200, Timeout.Infinite);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HomeFragment: BeaconScanning", ex.Message, LogType.Exception);
            }
        }
        #endregion

        #region Elevator
        /// <summary>
        /// Shows the floor a floor beacon says the user is on.
        /// </summary>
        public static void UpdateBeaconDescription(BeaconDetails beaconDetails)
        {
            if (!isElevatorEnabled || txtFloor == null || beaconDetails?.BeaconDescription == null)
            {
                return;
            }
            var description = beaconDetails.BeaconDescription;
            txtFloor.Text = !string.IsNullOrEmpty(description.FloorLabel) ? description.FloorLabel : description.FloorDescription;
        }

        /// <summary>
        /// The elevator panel's floor picker: the floor chosen among the current building's
        /// elevator floors becomes the destination that the hallway readers take with the
        /// credential; a Type CI hallway reader on the tile calls the elevator to it at once.
        /// </summary>
        private void PickerDialogCalled_Click(object sender, EventArgs e)
        {
            try
            {
                int buildingId = DroidUtilities.GetCurrentBuilding();
                var floors = SimpleStorage.EditGroup("MkMobileStorage").Get("ElevatorDetailsList", new List<ElevatorDetails>())?.Where(x => x.BuildingId == buildingId).OrderByDescending(x => x.FloorNumber).ToList();
                if (floors == null || floors.Count == 0)
                {
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.title_alert), GetString(Resource.String.alert_noBuilding));
                    return;
                }
                var dialog = new Dialog(Activity);
                dialog.SetContentView(Resource.Layout.picker_dialog);
                var picker = dialog.FindViewById<NumberPicker>(Resource.Id.sensitivitySeekBar);
                picker.MinValue = 0;
                picker.MaxValue = floors.Count - 1;
                picker.WrapSelectorWheel = false;
                picker.SetDisplayedValues(floors.Select(x => x.ButtonLabel).ToArray());
                dialog.FindViewById<Button>(Resource.Id.btnDone).Click += (s, args) =>
                {
                    var floor = floors[picker.Value];
                    DroidBleService.SelectedDestinationFloor = floor;
                    SimpleStorage.EditGroup("MkMobileStorage").Put("SelectedDestinationFloorDetails", floor);
                    txtFloor.Text = floor.ButtonLabel;
                    dialog.Dismiss();
                    var reader = readerToDisplay;
                    if (reader != null && reader.IsTypeCIHallwayReader && reader.BuildingId == floor.BuildingId)
                    {
                        Task.Run(() => DroidElevatorHelper.CallElevator(reader));
                    }
                };
                dialog.Show();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("HomeFragment: PickerDialogCalled_Click", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// After a Type CI car reader took the user to a floor, shows that floor (stored under
        /// GoBackScreenLabel) on the elevator panel.
        /// </summary>
        public static void ShowGoBackScreen()
        {
            var activity = currentInstance?.Activity;
            if (activity == null || frameElevatorLayout == null)
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
                try
                {
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    int floorId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("GoBackScreenLabel", 0);
                    var floor = DroidBleService.ElevatorDetails?.FirstOrDefault(x => x.FloorId == floorId);
                    if (floor == null)
                    {
                        return;
                    }
                    frameElevatorLayout.Visibility = ViewStates.Visible;
                    txtFloor.Text = floor.ButtonLabel;
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("HomeFragment: ShowGoBackScreen", ex.Message, LogType.Exception);
                }
            });
        }
        #endregion

        #region Exit
        /// <summary>
        /// Asks whether to exit, when the drawer's Exit opened the home screen.
        /// </summary>
        private void ShowExitAlert()
        {
            try
            {
                AlertDialog dialog = null;
                DroidUtilities.ShowYesNoAlert(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Android.App.Application.Context, Resource.String.app_name), Resources.GetString(Resource.String.app_exit), "Yes", "No", ref dialog, () =>
                {
                    return OnYesClick();
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowExitAlert", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Exits: scanning stops and stays off until the app is opened again.
        /// </summary>
        private bool OnYesClick()
        {
            try
            {
                SimpleStorage.SetContext(Android.App.Application.Context);
                SimpleStorage.EditGroup("MkMobileStorage").Put("IsExitedApp", true);
                DroidUtilities.StopBleService();
                Activity?.Finish();
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                return true;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnYesClick", ex.Message, LogType.Exception);
                return false;
            }
        }
        #endregion
    }
}
