/*
 * Drives the screen where a user describes an emergency, optionally attaches a photo, and sends
 * the report. The emergency type comes from the constructor or, after recreation, from the
 * fragment arguments read in OnCreate. That type picks the toolbar title, prompt text and icon.
 * The send button stays disabled until the text box holds non-whitespace text. Tapping either
 * photo view checks camera permission and starts the camera, which writes to a file held in
 * EmergencyActivity.CaptureFile, and OnActivityResult then shows a thumbnail. SendAlert checks the
 * network, builds an EmergencyRequest from stored profile values and beacon readings, and sends it
 * through ServiceHelper.Emergency off the UI thread.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views.InputMethods;
using Android.Net;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using System.Threading.Tasks;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Helper;
using quabeRa.Activities;
using PerpetualEngine.Storage;
using System.IO;
using Android.Provider;

namespace quabeRa.Fragments
{
    public class EmergencyInitiateFragment : Fragment
    {
        #region View Declarations
        private EditText _editAlert;
        private ImageView _imgAddPicture, _imgCaptureImage;
        private ImageView _imgEmergencyType;
        private Button _btnAlertAuthorities;
        private TextView _txtPermises, _txtShareInformation, _txtBottomMsg4;
        /// <summary>
        /// Decides whether SendAlert reads the captured file and adds it to the request as Base64.
        /// OnActivityResult sets it true only after a preview bitmap loads, and StartCam and
        /// OnCreateView clear it.
        /// </summary>
        private bool IsImageAttached;
        private RelativeLayout rLayoutMain;
        private LinearLayout lLayoutImg;
        #endregion

        #region Local Variables
        /// <summary>
        /// Stays at the enum's default when neither the constructor nor the arguments set it.
        /// </summary>
        private EmergencyType emergencyType;
        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Runs after either constructor. On recreation the parameterless constructor leaves
            // the field at its default, so this read restores the value stored under
            // "EmergencyType".
            if (Arguments != null && Arguments.ContainsKey("EmergencyType"))
                emergencyType = (EmergencyType)Arguments.GetInt("EmergencyType");
        }
        /// <summary>
        /// Holds the back-stack entry name last read by SentEmergency and is empty until then.
        /// </summary>
        private string currentFragment = string.Empty;
        /// <summary>
        /// Android recreates fragments through a parameterless constructor. The emergency type is
        /// kept in the arguments so it survives recreation.
        /// </summary>
        public EmergencyInitiateFragment()
        {
        }

        public EmergencyInitiateFragment(EmergencyType _emergencyType)
        {
            emergencyType = _emergencyType;
            // The enum is stored as an int and cast back in OnCreate, so it survives Android
            // recreating the fragment.
            var args = new Bundle();
            args.PutInt("EmergencyType", (int)_emergencyType);
            Arguments = args;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.EmergencyInitiateFragment, container, false);
            ((EmergencyActivity)Activity).ToolbarCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
            EmergencyActivity.SetEmergencyToolbarIcon(2);
            #region Mapping View Elements
            rLayoutMain = view.FindViewById<RelativeLayout>(Resource.Id.rLytMain);
            EnterpriseHelper.SetBackgroundResource(rLayoutMain, Activity, EnterpriseHelper.LightBGDict);
            _editAlert = view.FindViewById<EditText>(Resource.Id.editText6);
            _editAlert.SetRawInputType(Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword);
            _imgAddPicture = view.FindViewById<ImageView>(Resource.Id.imageView16);
            lLayoutImg = view.FindViewById<LinearLayout>(Resource.Id.linearLayout9);
            _imgCaptureImage = view.FindViewById<ImageView>(Resource.Id.ivCaptureImage);
            _imgEmergencyType = view.FindViewById<ImageView>(Resource.Id.imageView15);
            _btnAlertAuthorities = view.FindViewById<Button>(Resource.Id.button7);
            _txtPermises = view.FindViewById<TextView>(Resource.Id.textView29);
            _txtShareInformation = view.FindViewById<TextView>(Resource.Id.textView30);
            _txtBottomMsg4 = view.FindViewById<TextView>(Resource.Id.tVBottomMsg4);
            // This enables the button, and HideButton, called after the handlers are attached,
            // disables it again while the text is empty.
            SetToolbarEmergencyTitle();
            _btnAlertAuthorities.Click += _btnAlertAuthorities_Click;
            _imgAddPicture.Click += _imgAddPicture_Click;
            _imgCaptureImage.Click += _imgCaptureImage_Click;
            _editAlert.TextChanged += _editAlert_TextChanged;
            #endregion
            SetViewTypeFace();
            HideButton();
            // Clears any file left from an earlier screen, and together with IsImageAttached =
            // false each new view starts with no image.
            EmergencyActivity.CaptureFile._file = null;
            IsImageAttached = false;
            HideImageIcon();

            return view;
        }

        private void HideImageIcon()
        {
            // Below API 23 the add-photo icon, its hint text and the image layout are hidden.
            // CaptureImage relies on CheckSelfPermission, which the platform offers from API 23.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                _imgAddPicture.Visibility = ViewStates.Gone;
                _txtBottomMsg4.Visibility = ViewStates.Gone;
                lLayoutImg.Visibility = ViewStates.Gone;
            }
        }

        private void HideButton()
        {
            // Whitespace-only text counts as empty, so "   " keeps the button grey and disabled
            // while " a" enables it.
            if (string.IsNullOrWhiteSpace(_editAlert.Text))
            {
                _btnAlertAuthorities.Enabled = false;
                _btnAlertAuthorities.SetBackgroundResource(Resource.Drawable.grey_button_disable);
            }
            else
            {
                _btnAlertAuthorities.Enabled = true;
                _btnAlertAuthorities.SetBackgroundResource(Resource.Drawable.emergency_button_bkg);
            }
        }

        /// <summary>
        /// Runs on every edit, so the button state follows the text as the user types or deletes.
        /// </summary>
        private void _editAlert_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            HideButton();
        }

        private void SetToolbarEmergencyTitle()
        {
            _btnAlertAuthorities.Enabled = true;
            _btnAlertAuthorities.SetBackgroundResource(Resource.Drawable.emergency_button_bkg);
            // Each case sets the toolbar title, the prompt and the icon. In drill mode the toolbar
            // reads DRILL in Progress in place of the type name, while the prompt and icon still
            // follow the type. The default case changes nothing beyond the button state set above.
            switch (emergencyType)
            {
                case EmergencyType.FIRE:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Fire Alert";
                    _txtPermises.Text = "Alert Building Authorities of a fire in the premises.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_Fire_Icon);
                    break;
                case EmergencyType.POWER_OUTAGE:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Power Outage";
                    _txtPermises.Text = "Alert Building Authorities of a power outage.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_PowerOutage_Icon);
                    break;
                case EmergencyType.FACILITY_ISSUE:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Facility Issue";
                    _txtPermises.Text = "Alert Building Authorities of a facility issue.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_FacilityIssues_Icon);
                    break;
                case EmergencyType.NETWORK_OUTAGE:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Network Outage";
                    _txtPermises.Text = "Alert Building Authorities of a network outage.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_NetworkOutage_Icon);
                    break;
                case EmergencyType.SUSPICIOUS_ACTIVITY:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Activity";
                    _txtPermises.Text = "Report suspicious activity to the building authorities.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_SuspiciousActivity_Icon);
                    break;
                case EmergencyType.SUSPICIOUS_PACKAGE:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Package";
                    _txtPermises.Text = "Alert Building Authorities of a Suspicious Package.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_SuspiciousPackage_Icon);
                    break;
                case EmergencyType.WEATHER_ALERT:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Weather Alert";
                    _txtPermises.Text = "Alert Building Authorities of a weather alert.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_WeatherAlert_Icon);
                    break;
                case EmergencyType.REPORT_AUTHORITIES:
                    if (DroidUtilities.CheckForDrillMode())
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Report Authorities";
                    _txtPermises.Text = "Report to Building Authorities.";
                    _imgEmergencyType.SetImageResource(Resource.Drawable.mService_ReportAuthority_Icon);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Both the thumbnail and the add-photo icon start a capture, so tapping a shown thumbnail
        /// takes a new photo.
        /// </summary>
        private void _imgCaptureImage_Click(object sender, System.EventArgs e)
        {
            CaptureImage();
        }

        private void _imgAddPicture_Click(object sender, System.EventArgs e)
        {
            CaptureImage();
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {

            try
            {
                // requestCode is not checked, so any Ok result is handled as a camera return, and
                // any other result skips everything here.
                if (resultCode == (int)Android.App.Result.Ok)
                {
                    // Broadcasting a media-scan request for the captured file lets the device's
                    // media index pick it up.
                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    Android.Net.Uri contentUri = Android.Net.Uri.FromFile(EmergencyActivity.CaptureFile._file);
                    mediaScanIntent.SetData(contentUri);
                    Activity.SendBroadcast(mediaScanIntent);

                    // Loads a reduced bitmap from the captured path for the preview only; the
                    // full-size file stays on disk, and SendAlert encodes that file.
                    EmergencyActivity.CaptureFile.bitmap = BitmapHelpers.LoadAndResizeBitmap(EmergencyActivity.CaptureFile._file.Path, 100, 100);
                    // On a null bitmap the views and IsImageAttached stay as they were.
                    if (EmergencyActivity.CaptureFile.bitmap != null)
                    {
                        _imgAddPicture.Visibility = ViewStates.Invisible;
                        _txtBottomMsg4.Visibility = ViewStates.Invisible;
                        lLayoutImg.Visibility = ViewStates.Gone;
                        _imgCaptureImage.Visibility = ViewStates.Visible;

                        _imgCaptureImage.SetImageBitmap(EmergencyActivity.CaptureFile.bitmap);
                        // The shared field is cleared once the ImageView holds the bitmap, and
                        // GC.Collect afterwards asks the runtime to reclaim memory from the
                        // decode.
                        EmergencyActivity.CaptureFile.bitmap = null;
                        IsImageAttached = true;

                    }

                    GC.Collect();
                }
            }
            catch (Exception e)
            {
                // Failures here only reach the debug log, and the user sees no message.
                Android.Util.Log.Debug("EmergencyInitiateFragment", "---OnActivityResult---" + e.Message);
            }
        }

        /// <summary>
        /// As an async void event handler it has no caller to receive exceptions, so SendAlert
        /// catches its own.
        /// </summary>
        private async void _btnAlertAuthorities_Click(object sender, System.EventArgs e)
        {
            await SendAlert(_editAlert.Text);
        }

        public async Task SendAlert(string additionalInfo)
        {
            try
            {
                // The loading dialog is given 15 seconds, and the failure paths below close it
                // through HideCurrentDialog.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(15));
                // Two checks run before any work: local connectivity, then an awaited reachability
                // probe. Both failures show the same offline message.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.emergency_Alert_Fail), GetString(Resource.String.os_version_offline_exception)); });
                    return;
                }

                if (!(await ApplicationStartup.objNetworkHelper.IsSiteReachable()))
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.emergency_Alert_Fail), GetString(Resource.String.os_version_offline_exception)); });
                    return;
                }
                // SimpleStorage gets a context before any group is read. Missing keys fall back to
                // the defaults given, such as empty strings, 0 and false. Profile values come from
                // the MkMobileStorage group, while phone and email come from MobileNumber.
                SimpleStorage.SetContext(Android.App.Application.Context);
                string FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty);
                string BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingNumber", string.Empty);
                var buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BuildingId", 0);
                string LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty);
                int InstId = SimpleStorage.EditGroup("MkMobileStorage").Get("InstId", 0);
                string ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", string.Empty);
                string CardID = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", string.Empty);
                string VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get("VirtualCard", string.Empty);
                // Minutes to add to local time to reach UTC. The cast applies to TotalMinutes
                // before the sign flip, so UTC+05:30 gives 330 then -330, and UTC-05:00 gives 300.
                int offset = (int)System.TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;
                var mobileNo = SimpleStorage.EditGroup("MobileNumber").Get("MobileNumber", string.Empty);
                var emailId = SimpleStorage.EditGroup("MobileNumber").Get("EmailId", string.Empty);
                int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                bool IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);
                var bLocs = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations");
                int buildId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BuildingId");
                // Beacon values are read once here, before the background task. The task may
                // replace these local copies of major and minor but not the service's own values.
                var major = DroidBleService.Major;
                var minor = DroidBleService.Minor;
                var rssi = DroidBleService.RssiValue;
                // Task.Run unwraps the async lambda, so this await finishes when the request
                // completes and exceptions thrown inside reach the catch below. The inner
                // code runs off the UI thread, so any UI change in it goes through RunOnUiThread
                // or DroidUtilities helpers.
                await Task.Run(async () =>
                {
                    CardDetails card = new CardDetails
                    {
                        CardID = CardID,
                        ExternalNumber = ExternalNumber,
                        VirtualCard = VirtualCard
                    };

                    CardholderDetails cardHolder = new CardholderDetails
                    {
                        FirstName = FirstName,
                        LastName = LastName,
                        CardholderInstId = InstId,
                        BuildingNumber = BuildingNumber,
                        BuildingId = buildId,
                        IsIc = IsIc,
                        MobileNumber = mobileNo,
                        EmailId = emailId
                    };
                    // Zero for both means no beacon values are known, so the whitelist entry for
                    // the emergency building supplies them. With no list, no matching entry or no
                    // VObjectID, both stay 0.
                    if (major == 0 && minor == 0)
                    {
                        var wRdr = DroidBleService.CustomReaderWhiteList?.FirstOrDefault(x => x.BuildingId == DroidUtilities.BuildingIdForEmergency);
                        if (wRdr != null)
                        {
                            if (wRdr.VObjectID != null)
                            {
                                // Splits the id into two 16-bit halves. On a little-endian device
                                // bytes 0-1 hold the low half and bytes 2-3 the next half, so
                                // 0x00050003 gives minor 3 and major 5.
                                byte[] _convertByte = BitConverter.GetBytes(wRdr.VObjectID.Value);
                                minor = BitConverter.ToUInt16(_convertByte, 0);
                                major = BitConverter.ToUInt16(_convertByte, 2);
                            }
                        }
                    }
                    // The request's BuildingId is DroidUtilities.BuildingIdForEmergency, while the
                    // cardholder carries the stored BuildingId. DeviceTime is local time as text,
                    // where HH gives a 24-hour hour, so 2 PM formats as 14.
                    EmergencyRequest request = new EmergencyRequest()
                    {
                        CardDetails = card,
                        CardholderDetails = cardHolder,
                        EnterpriseId = enterpriseId,
                        BuildingId = DroidUtilities.BuildingIdForEmergency,
                        EmergencyStatus = EmergencyStatus.NEW,
                        DeviceTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        EntryLockoutCode = EntryLockoutCode.DEFAULT_EMPTY_LOCKOUT_CODE,
                        IsDrillMode = false,
                        Major = major,
                        Minor = minor,
                        Rssi = rssi,
                        TimezoneOffset = offset,
                        AdditionalInfo = additionalInfo,
                        EmergencyType = emergencyType
                    };

                    // The whole captured file is read and Base64-encoded into the request, so the
                    // image part of the payload is about a third larger than the file.
                    if (IsImageAttached)
                        request.EmergencyImage = GetImageString(EmergencyActivity.CaptureFile._file.Path);

                    // The service call returns its response directly, so this background thread
                    // waits until the service answers.
                    ServiceResponse<EmergencyResponse> response = ServiceHelper.Emergency(Android.App.Application.Context, request);
                    // A null response closes the dialog without any message, while a failed one
                    // shows the service's message.
                    if (response == null)
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        return;
                    }

                    if (!response.IsSuccess)
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.emergency_Alert_Fail), response.Message); });
                        return;
                    }

                    // Only a success with data continues. TakeActionAfterResponse receives the
                    // text, the capture path (null if no file object exists) and this fragment.
                    if (response.IsSuccess && response.Data != null)
                        DroidUtilities.TakeActionAfterResponse(response, Activity, additionalInfo, EmergencyActivity.CaptureFile._file?.Path, this);

                    return;
                });
            }
            catch (Exception ex)
            {
                // Exceptions from the checks, the storage reads or the background task land here.
                // The null-conditional call skips the alert when Activity is null.
                DroidUtilities.LogAnalytics("CardHolderSendAlert", ex.Message, Model.LogType.Exception);
                DroidUtilities.HideCurrentDialog(Activity);
                Activity?.RunOnUiThread(() => { DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.emergency_Alert_Fail), ex.Message); });
            }
        }

        public void SentEmergency()
        {
            // Navigation runs only when the top back-stack entry is named
            // EmergencyInitiateFragment. A repeat call after the sent screen has been pushed does
            // nothing, and so does a call when this fragment was added under another name.
            currentFragment = GetCurrentFragmentName();
            if (!string.IsNullOrEmpty(currentFragment) && currentFragment.Equals("EmergencyInitiateFragment"))
            {
                // CommitAllowingStateLoss lets the swap happen even after the activity's state has
                // been saved. The sent screen is pushed under the name EmergencySentFragment.
                ParentFragmentManager.BeginTransaction().Replace(Resource.Id.contentFrame, new EmergencySentFragment(emergencyType))
             .AddToBackStack("EmergencySentFragment").CommitAllowingStateLoss();
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }

        private string GetImageString(string path)
        {
            // Reads the entire file into memory. A missing file throws here, and SendAlert's catch
            // reports it.
            var imageBytes = System.IO.File.ReadAllBytes(path);
            return Convert.ToBase64String(imageBytes);
        }

        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtPermises);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtShareInformation);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtBottomMsg4);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnAlertAuthorities);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _editAlert);
            // The toolbar button belongs to the host activity, so this line also assumes an
            // EmergencyActivity.
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, ((EmergencyActivity)Activity).ToolbarCall911);
        }

        private void CaptureImage()
        {
            try
            {

                // PermissionPopup asks for the camera with SendEmergency as the request code. If
                // the grant check right after is not Granted, including when the context is null,
                // the method returns without starting the camera.
                var permissionNeeded = new List<string>() { Android.Manifest.Permission.Camera };
                PermissionHelper.PermissionPopup(Activity, PermissionRequestCode.SendEmergency, permissionNeeded, this, "");
                var camPermission = Android.App.Application.Context?.CheckSelfPermission(Android.Manifest.Permission.Camera);
                if (camPermission != Permission.Granted)
                    return;

                // IsImageAttached is set from whether a thumbnail is showing, and StartCam then
                // clears it before launching the camera.
                if (_imgCaptureImage.Visibility == ViewStates.Visible)
                    IsImageAttached = true;
                else
                    IsImageAttached = false;

                StartCam();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CaptureImage", ex.Message, Model.LogType.Exception);
            }

        }

        public void StartCam()
        {
            try
            {
                // Cleared first, so a new capture counts as attached only once OnActivityResult
                // shows its preview.
                IsImageAttached = false;
                EmergencyActivity.CreateDirectoryForImages();
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                // The file name is fixed, so each capture overwrites the previous one in
                // CaptureFile._dir.
                EmergencyActivity.CaptureFile._file = new Java.IO.File(EmergencyActivity.CaptureFile._dir, string.Format("captureImage_{0}.jpg", "Emergency"));
                Android.Net.Uri contentUri = DroidUtilities.GetUri(Activity, EmergencyActivity.CaptureFile._file);

                // A null URI stops here without starting the camera, and _file already points at
                // the new path.
                if (contentUri == null)
                    return;

                // ExtraOutput makes the camera write the full image to that URI. Request code 100
                // is not checked when the result comes back.
                intent.PutExtra(MediaStore.ExtraOutput, contentUri);
                StartActivityForResult(intent, 100);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("StartCam", ex.Message, Model.LogType.Exception);
            }
        }

        private string GetCurrentFragmentName()
        {
            try
            {
                // Returns the name of the top back-stack entry, or an empty string when the stack
                // is empty or reading it throws.
                int index = ParentFragmentManager.BackStackEntryCount;
                return index > 0 ? ParentFragmentManager.GetBackStackEntryAt(index - 1).Name : "";
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("EmergencyInitiateFragment", "---GetCurrentFragmentName---" + e.Message);
                return string.Empty;
            }
        }
    }
}
