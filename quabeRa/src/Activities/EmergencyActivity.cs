/*
 * Hosts the emergency-reporting flow in one frame layout. Fragments are swapped in and out, and
 * each back-stack entry is named after an AppFragments value. Back navigation reads the top
 * entry's name and parses it back into that enum. It then leaves for MainActivity, returns to the
 * emergency menu, or replays the last emergency choice. Static members (the toolbar, the flags,
 * LastFragment, _emergencyType and CaptureFile) hold state that other code can use without an
 * instance, so the static toolbar helper only works once OnCreate has stored the toolbar. Static
 * helpers also upload an image with an emergency id, show popups that pick the next activity from
 * stored emergency details, and prepare a picture folder.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Java.IO;
using Galdarix.Ble.DataContracts;
using Newtonsoft.Json;
using Exception = System.Exception;
using File = Java.IO.File;
using Model = quabeRa.Model;
using Microsoft.AppCenter.Crashes;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Android.Graphics;

namespace quabeRa.Activities
{
    /// <summary>
    /// Portrait-only, and the activity handles keyboard, orientation and screen-size changes
    /// itself, so those changes do not recreate it and rebuild its fragment stack; AdjustResize
    /// lets the layout shrink when the soft keyboard opens.
    /// </summary>
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
      ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
      Exported = false,
      WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class EmergencyActivity : BaseActionBarActivity, View.IOnClickListener
    {
        RelativeLayout rLayoutMain;
        /// <summary>
        /// Static so SetEmergencyToolbarIcon can reach it without an instance; it is null until
        /// OnCreate runs and is overwritten by each new instance.
        /// </summary>
        public static AndroidX.AppCompat.Widget.Toolbar _toolbarEmergencyScreen;
        public static bool IsImagePost { get; set; }
        /// <summary>
        /// When true and BuildingSelection is on top, back replays the choice held in LastFragment
        /// instead of returning to the menu; BackButtonPressed clears it after the replay.
        /// </summary>
        public static bool IsBuildingFragment { get; set; }
        public static bool IsBackpressed { get; set; }
        /// <summary>
        /// The emergency screen that led to BuildingSelection; read only when IsBuildingFragment is
        /// true.
        /// </summary>
        public static AppFragments LastFragment { get; set; }
        /// <summary>
        /// Emergency type that SetFragment passes to BuildingSelection.
        /// </summary>
        public static EmergencyType _emergencyType;
        private FrameLayout _frameLayoutEmergency;
        public TextView ToolbarEmerencyTitle { get; set; }
        public TextView ToolbarCall911 { get; set; }
        /// <summary>
        /// Kept from OnCreate; back navigation builds new EmergencyFragment instances rather than
        /// reusing this one.
        /// </summary>
        private EmergencyFragment emergencyFragment;

        /// <summary>
        /// Static holder for a captured picture's file, its folder and its bitmap;
        /// CreateDirectoryForImages fills _dir.
        /// </summary>
        public static class CaptureFile
        {
            public static File _file { get; set; }

            public static File _dir { get; set; }

            public static Bitmap bitmap { get; set; }

        }

        /// <summary>
        /// Builds the toolbar and call button, then shows EmergencyFragment under a back-stack
        /// entry named after AppFragments.EmergencyFragment, the name BackButtonPressed later
        /// parses. Any exception is only logged to analytics, so a failure can leave the screen
        /// partly built.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_emergency_screen);
                _toolbarEmergencyScreen = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarEmergencyScreen);
                ApplicationStartup.IsShowPopUp = false;
                SetSupportActionBar(_toolbarEmergencyScreen);
                SupportActionBar.Title = null;
                // Reset on every creation because the flag is static and would otherwise carry
                // over from an earlier visit.
                IsImagePost = false;
                // The navigation icon goes through OnClick, so it behaves the same as the hardware
                // back key.
                _toolbarEmergencyScreen.SetNavigationOnClickListener(this);
                ToolbarEmerencyTitle = FindViewById<TextView>(Resource.Id.toolbarTitle);
                ToolbarCall911 = FindViewById<TextView>(Resource.Id.toolbarCallNum);
                rLayoutMain = FindViewById<RelativeLayout>(Resource.Id.RLayoutMain);
                EnterpriseHelper.SetBackgroundResource(rLayoutMain, this, EnterpriseHelper.LightBGDict);
                // In drill mode the call button is disabled, so tapping it does not open the
                // dialer.
                ToolbarCall911.Enabled = !DroidUtilities.CheckForDrillMode();
                ToolbarCall911.Click += ToolbarCall911_Click;
                ToolbarCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
                _frameLayoutEmergency = FindViewById<FrameLayout>(Resource.Id.frameLayoutEmergency);
                emergencyFragment = new EmergencyFragment();
                // CommitAllowingStateLoss lets the transaction run even after the activity state
                // has been saved, at the cost of it being lost if the activity is later restored.
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, emergencyFragment).AddToBackStack(AppFragments.EmergencyFragment.ToString()).CommitAllowingStateLoss();
                SetViewTypeFace();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyActivity", ex.Message, LogType.Exception);
            }
        }

        private void ToolbarCall911_Click(object sender, EventArgs e)
        {
            // Dials DroidUtilities.EmergencyNumber, the same number shown on the button text.
            DroidUtilities.OpenPhoneDialer(this, DroidUtilities.EmergencyNumber, this);
        }

        /// <summary>
        /// 1 shows the enterprise logo, 2 the back arrow and 3 a transparent icon; any other value
        /// only logs. It uses the static toolbar, so OnCreate must have run first.
        /// </summary>
        public static void SetEmergencyToolbarIcon(int i)
        {
            switch (i)
            {
                case 1:
                    EnterpriseHelper.SetNavigationIcon(_toolbarEmergencyScreen, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    _toolbarEmergencyScreen.SetNavigationIcon(Resource.Drawable.btn_back_selection);
                    break;
                case 3:
                    _toolbarEmergencyScreen.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;
                default:
                    Log.Debug("Information", "No opetion exist.");
                    break;
            }
        }

        public override void OnBackPressed()
        {
            BackButtonPressed();
        }

        public void OnClick(View v)
        {
            BackButtonPressed();
        }

        /// <summary>
        /// Replaces the default back behaviour. It never pops the back stack but pushes new
        /// entries, so the top entry name is the fragment on screen. With an empty stack, or a name
        /// that is not an AppFragments value, nothing happens. Example: a top entry
        /// "FireAlertFragment" parses to that value, and a new EmergencyFragment replaces it.
        /// </summary>
        void BackButtonPressed()
        {
            var isValidEnum = Enum.TryParse(GetCurrentFragmentName(), out AppFragments fragmentType);
            if (isValidEnum)
            {
                switch (fragmentType)
                {
                    case AppFragments.EmergencyFragment:
                        StartMainActivity();
                        break;
                    case AppFragments.ASAlertFragment:
                    case AppFragments.FireAlertFragment:
                    case AppFragments.PowerOutageFragment:
                    case AppFragments.OthersFragment:
                    case AppFragments.EmergencyInitiateFragment:
                        SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new EmergencyFragment())
                            .AddToBackStack(AppFragments.EmergencyFragment.ToString()).CommitAllowingStateLoss();
                        break;
                    case AppFragments.ASAlertInitiatedFragment:
                        StartMainActivity();
                        break;
                    // Example: with IsBuildingFragment true and LastFragment FireAlertFragment,
                    // ImgFireClick runs. It shows BuildingSelection for fire when the stored IsIC
                    // flag is set, or EmergencyInitiateFragment for fire when it is not.
                    case AppFragments.BuildingSelection:
                        if (!IsBuildingFragment)
                        {
                            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new EmergencyFragment())
                            .AddToBackStack(AppFragments.EmergencyFragment.ToString()).CommitAllowingStateLoss();
                            break;
                        }
                        var lastFragment = LastFragment;
                        switch (lastFragment)
                        {
                            case AppFragments.ASAlertFragment:
                                ImgActiveShooterClick();
                                break;
                            case AppFragments.FireAlertFragment:
                                ImgFireClick();
                                break;
                            case AppFragments.PowerOutageFragment:
                                PowerOutageClick();
                                break;
                            case AppFragments.OthersFragment:
                                OthersClick();
                                break;
                            case AppFragments.EmergencyInitiateFragment:
                                SetFragment();
                                break;
                            default:
                                Log.Debug("Information", "No opetion exist.");
                                break;
                        }
                        // Cleared after the replay, so the next back from BuildingSelection goes
                        // to the menu unless the flag is set again.
                        IsBuildingFragment = false;
                        break;
                    default:
                        Log.Debug("Information", "No opetion exist.");
                        break;
                }
            }
        }

        /// <summary>
        /// Clears focus first, then hides the keyboard using the focused view's window token; with
        /// nothing focused it does nothing.
        /// </summary>
        private void DismissKeyboard()
        {
            try
            {
                View currentFocusView = this.CurrentFocus;
                if (currentFocusView != null)
                {
                    var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    currentFocusView.ClearFocus();
                    imm.HideSoftInputFromWindow(currentFocusView.WindowToken, 0);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DismissKeyboard", ex.Message, LogType.Exception);
            }
        }

        private void StartMainActivity()
        {
            DroidUtilities.StartActivity(this, typeof(MainActivity));
        }

        /// <summary>
        /// Shows BuildingSelection for the stored _emergencyType. It first sets IsBackpressed and
        /// hides the keyboard so the keyboard does not stay open over the new fragment.
        /// </summary>
        void SetFragment()
        {
            var callType = _emergencyType;
            try
            {
                IsBackpressed = true;
                DismissKeyboard();
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new BuildingSelection(Helper.DroidUtilities.BuildingIdForEmergency, callType))
                              .AddToBackStack(AppFragments.BuildingSelection.ToString()).CommitAllowingStateLoss();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowAlert", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Sends the emergency id as field EcGuid in one multipart form. When imagePath is
        /// non-empty, the file's bytes are added as EmergencyImage under the file's name. The
        /// service call runs on a worker task so the caller is not blocked. The result is true only
        /// for a non-null, successful response. With an empty path only the id is sent, and a
        /// missing file makes ReadAllBytes throw to the caller.
        /// </summary>
        public async static Task<bool> PostImage(string imagePath, string ecGuid)
        {
            var ecGuidContent = new StringContent(ecGuid);
            var formData = new MultipartFormDataContent();
            ServiceResponse<string> response = new ServiceResponse<string>();
            string filename = string.Empty;
            HttpContent contentB = null;
            if (!string.IsNullOrEmpty(imagePath))
            {
                filename = Path.GetFileName(imagePath);
                contentB = new ByteArrayContent(System.IO.File.ReadAllBytes(imagePath));
            }
            formData.Add(ecGuidContent, "EcGuid");
            if (!string.IsNullOrEmpty(imagePath))
            {
                formData.Add(contentB, "EmergencyImage", filename);
            }
            await Task.Factory.StartNew(() =>
            {
                response = ServiceHelper.PostEmergencyImage(Android.App.Application.Context, formData);
            });
            if (response != null && response.IsSuccess)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With the stored IsIC flag set, goes straight to BuildingSelection for an active shooter;
        /// otherwise shows ASAlertFragment. A missing flag counts as false.
        /// </summary>
        private void ImgActiveShooterClick()
        {
            try
            {
                var ic = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);
                if (ic)
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new BuildingSelection(Helper.DroidUtilities.BuildingIdForEmergency, EmergencyType.ActiveShooter))
                              .AddToBackStack(AppFragments.BuildingSelection.ToString()).CommitAllowingStateLoss();
                }
                else
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new ASAlertFragment())
                              .AddToBackStack(AppFragments.ASAlertFragment.ToString()).CommitAllowingStateLoss();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ImgActiveShooterClick", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Same split as ImgActiveShooterClick, but the non-IC path opens EmergencyInitiateFragment
        /// for fire.
        /// </summary>
        private void ImgFireClick()
        {
            try
            {
                var ic = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);
                if (ic)
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new BuildingSelection(Helper.DroidUtilities.BuildingIdForEmergency, EmergencyType.Fire))
                              .AddToBackStack(AppFragments.BuildingSelection.ToString()).CommitAllowingStateLoss();
                }
                else
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new EmergencyInitiateFragment(EmergencyType.Fire))
                              .AddToBackStack(AppFragments.EmergencyInitiateFragment.ToString()).CommitAllowingStateLoss();
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
        }

        /// <summary>
        /// Power-outage version of the same split. The storage read sits outside the try, so a
        /// failure there reaches the caller.
        /// </summary>
        private void PowerOutageClick()
        {
            var ic = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);
            try
            {
                if (ic)
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new BuildingSelection(Helper.DroidUtilities.BuildingIdForEmergency, EmergencyType.PowerOutage))
                              .AddToBackStack(AppFragments.BuildingSelection.ToString()).CommitAllowingStateLoss();
                }
                else
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new EmergencyInitiateFragment(EmergencyType.PowerOutage))
                              .AddToBackStack(AppFragments.EmergencyInitiateFragment.ToString()).CommitAllowingStateLoss();
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
        }

        /// <summary>
        /// Acts only when the IsIC flag is false, opening EmergencyInitiateFragment for other
        /// emergencies; with the flag set it shows nothing new.
        /// </summary>
        private void OthersClick()
        {
            try
            {
                var ic = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);
                if (ic == false)
                {
                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutEmergency, new EmergencyInitiateFragment(EmergencyType.Others))
                              .AddToBackStack(AppFragments.EmergencyInitiateFragment.ToString()).CommitAllowingStateLoss();
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
        }

        /// <summary>
        /// Shows a one-button popup with the given title and message. The OK handler closes it,
        /// then picks the next activity from the stored EmergencyDetails and the IsIC flag.
        /// </summary>
        public static void ShowAlert(Android.Content.Context context, string title, string message)
        {
            try
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context);
                View viewInflated = Android.Views.LayoutInflater.FromContext(context).Inflate(Resource.Layout.ic_popup, null);
                builder.SetView(viewInflated);
                TextView txtDialogTitle = viewInflated.FindViewById<TextView>(Resource.Id.txtDialogTitle);
                TextView txtDailogMessage = viewInflated.FindViewById<TextView>(Resource.Id.txtDailogMessage);
                Button btnOk = viewInflated.FindViewById<Button>(Resource.Id.btnok);
                Button btnCancel = viewInflated.FindViewById<Button>(Resource.Id.btnCancel);
                DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, txtDialogTitle);
                DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, txtDailogMessage);
                DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, btnOk);
                DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, btnCancel);
                Android.App.AlertDialog alertDialog = builder.Create();
                btnOk.Text = "Ok";
                btnCancel.Visibility = ViewStates.Gone;
                btnOk.Click += (object sender, EventArgs e) =>
                {
                    DroidUtilities.DismissAlertDialog(alertDialog);
                    // Read when OK is tapped, not when the popup is built, so it reflects the
                    // latest stored details.
                    var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                    var isIc = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);
                    // Status 0 with IC approval required and an IC user opens
                    // EmergencyReportApproval, and status 2 opens ActiveShooterActivity. Any other
                    // case, or no stored details, opens MainActivity. Example: status 0,
                    // IsIcApprovalRequired true and IsIC false goes to MainActivity.
                    if (emergencyDetails != null)
                    {
                        if (emergencyDetails.EmergencyStatus == 0)
                        {
                            if (emergencyDetails.IsIcApprovalRequired && isIc)
                            {
                                DroidUtilities.StartActivity(Android.App.Application.Context, typeof(EmergencyReportApproval));
                            }
                            else
                            {
                                DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                            }
                        }
                        else if (emergencyDetails.EmergencyStatus == 2)
                        {
                            DroidUtilities.StartActivity(Android.App.Application.Context, typeof(ActiveShooterActivity));
                        }
                        else
                        {
                            DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                        }
                    }
                    else
                    {
                        DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                    }

                };
                txtDialogTitle.Text = title;
                txtDailogMessage.Text = message;
                alertDialog.Show();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowAlert", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Same layout as ShowAlert, but OK always goes to MainActivity; there is no catch, so
        /// failures reach the caller.
        /// </summary>
        public static void IcApprovalRequiredPopup(Android.Content.Context context, string title, string message)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context);
            View viewInflated = Android.Views.LayoutInflater.FromContext(context).Inflate(Resource.Layout.ic_popup, null);
            builder.SetView(viewInflated);
            TextView txtDialogTitle = viewInflated.FindViewById<TextView>(Resource.Id.txtDialogTitle);
            TextView txtDailogMessage = viewInflated.FindViewById<TextView>(Resource.Id.txtDailogMessage);
            Button btnOk = viewInflated.FindViewById<Button>(Resource.Id.btnok);
            Button btnCancel = viewInflated.FindViewById<Button>(Resource.Id.btnCancel);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, txtDialogTitle);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, txtDailogMessage);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, btnOk);
            DroidUtilities.OverrideFonts(context, FontNameEnum.Regular, btnCancel);
            Android.App.AlertDialog alertDialog = builder.Create();
            btnOk.Text = "Ok";
            btnCancel.Visibility = ViewStates.Gone;
            btnOk.Click += (object sender, EventArgs e) =>
            {

                DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                DroidUtilities.DismissAlertDialog(alertDialog);
            };
            txtDialogTitle.Text = title;
            txtDailogMessage.Text = message;
            alertDialog.Show();

        }

        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, ToolbarEmerencyTitle);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, ToolbarCall911);
        }

        /// <summary>
        /// Points CaptureFile._dir at a CapturePictures folder under the app's external Pictures
        /// directory. It creates the folder when absent, and otherwise deletes and recreates it.
        /// </summary>
        public static void CreateDirectoryForImages()
        {
            CaptureFile._dir = new File(
                    Android.App.Application.Context.GetExternalFilesDir(
            Android.OS.Environment.DirectoryPictures), "CapturePictures");
            if (!CaptureFile._dir.Exists())
            {
                CaptureFile._dir.Mkdirs();
            }
            else
            {
                CaptureFile._dir.Delete();
                CaptureFile._dir.Mkdirs();
            }
        }

        /// <summary>
        /// Name of the top back-stack entry, or an empty string when the stack is empty;
        /// BackButtonPressed fails to parse that and ignores it.
        /// </summary>
        private string GetCurrentFragmentName()
        {
            int count = this.SupportFragmentManager.BackStackEntryCount;
            if (count <= 0)
            {
                return "";
            }
            return this.SupportFragmentManager.GetBackStackEntryAt(this.SupportFragmentManager.BackStackEntryCount - 1).Name;
        }

    }
}
