/*
 * Runs the settings screen. It loads the stored preference list from the "MkMobileStorage" group
 * and shows it on three switches and a door seek bar. Each change to a control sets a static flag
 * and starts a background MainActivity.SavePreferences call. LocalSaveAppPreferences is static and
 * reads the static switch and seek bar fields, so it acts on the views bound by the most recent
 * OnCreateView. The reader-list refresh and the app-update check both go through CheckValidUser,
 * which shows a loading dialog, calls the reader service and returns whether it succeeded. Only on
 * success is the reader timestamp and menu updated, or the store page or the up-to-date alert
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Square.Picasso;
using Debug = System.Diagnostics.Debug;
using Android.Net;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;

namespace quabeRa.Fragments
{
    [Activity(Label = "Settings", ConfigurationChanges = ConfigChanges.Orientation, Exported = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SettingsFragment : Fragment
    {
        ImageView _imageView;
        TextView _txtNotifications;
        TextView _txtViewSound;
        TextView _txtVibrate;
        TextView _txtFar;
        TextView _txtNormal;
        TextView _txtNear;
        TextView _txtDoors;
        ImageView _imgUpdateWhitelist;
        TextView _txtWhiteListLastUpdated;
        TextView _txtAppLastUpdate;
        TextView _txtAppLastUpdateTime;
        TextView _txtLastAppUpdatedOn;
        TextView _txtRefreshedOn;
        TextView _txtRunningVersion;
        TextView _txtAppUpdate;
        TextView _mrng_notifications;
        TextView _textElevatorPrefer;
        TextView _txtRefreshReaders;
        TextView _txtLastUpdateOn;
        RelativeLayout _relativeAppUpdates;
        RelativeLayout _relativeLayoutRefresh;
        RelativeLayout _layoutUpdatedReaders;
        LinearLayout _relativeSetting;
        /// <summary>
        /// Holds the last "date, time" string built by ConvertLongToDateTime; it is overwritten on
        /// every call.
        /// </summary>
        private String appLastUpdatedon = "";
        /// <summary>
        /// Set to true by seek bar changes and to false by switch changes; nothing in this class
        /// reads it.
        /// </summary>
        public static bool isPopupShown = false;
        /// <summary>
        /// Filled from storage in OnCreateView; being static, it keeps the value from the latest
        /// screen creation.
        /// </summary>
        static string _securityToken;
        List<AppPreferences> _appPreferences;
        ImageView _elevatorbutton;
        ImageView _imgUpdate;
        Button _btnsaveUserPreferences;
        TextView _txtAdvanceSetting;
        ImageView _imgAdvanceSetting;
        /// <summary>
        /// Change flags, one per control, each set by that control's handler and all reset to false
        /// in OnCreateView. LocalSaveAppPreferences and the advanced-settings click write
        /// preferences only when at least one is true. isShowElevatorPref caches the last
        /// ShowElevatorPreferences result.
        /// </summary>
        public static bool IsSoundSwitch = false, isShowElevatorPref;
        public static bool IsVibrateSwitch = false;
        public static bool IsMrgNotificationSwitch = false;
        public static bool IsDoorAdjustBarchange = false;
        /// <summary>
        /// These views are static so the static LocalSaveAppPreferences and ToggleButton can reach
        /// them; they point at the views of the last inflated screen.
        /// </summary>
        public static SwitchCompat _switchVibrate;
        public static SwitchCompat _switchSoundNotification;
        public static SwitchCompat _switchMrngNotification;
        public static SeekBar _seekBar;
        public static LinearLayout elevatorprefernces;
        public static View _elevatorview;
        DateTime start;
        DateTime dateTime;
        /// <summary>
        /// The comma between date and time lets ConvertLongToDateTime split the text into exactly
        /// two parts. The second part keeps the leading space that follows the comma.
        /// </summary>
        const string dateFormat = "MM-dd-yyyy, hh:mm:ss tt";
        /// <summary>
        /// Result of the latest CheckValidUser call, reset to false at its start.
        /// </summary>
        bool Issuccess;
        /// <summary>
        /// Seek bar progress captured when preferences load; it is restored when a suspended
        /// account tries to move the bar.
        /// </summary>
        public static int seekbarposition;
        /// <summary>
        /// Inflates the layout, sets up the toolbar, loads storage and binds every view. It then
        /// wires the clicks, applies fonts and elevator visibility, and fills initial values.
        /// InitializeEvents runs last because it needs both the bound views and _appPreferences.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_settings, container, false);

            MainActivity.SetLightBg(true);
            MainActivity.SetIconToolbar((int)HeaderButtons.Back);
            MainActivity.Footervisibility(false);
            ((MainActivity)Activity)._textview.Text = "Settings";
            MainActivity.Toolbarcolor(false);
            HasOptionsMenu = true;

            // Storage must have a context before any EditGroup call below.
            SimpleStorage.SetContext(Android.App.Application.Context);
            _securityToken = SimpleStorage.EditGroup("MkMobileStorage").Get("SecurityToken", string.Empty);
            // With no stored key this yields an empty list, so each lookup in InitializeEvents
            // falls back to its default value.
            _appPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get("UserPreferences", new List<AppPreferences>());
            _txtNotifications = view.FindViewById<TextView>(Resource.Id.txtNotifications);
            _txtViewSound = view.FindViewById<TextView>(Resource.Id.txtViewSound);
            _txtVibrate = view.FindViewById<TextView>(Resource.Id.txtVibrate);
            _switchVibrate = view.FindViewById<SwitchCompat>(Resource.Id.switchVibrate);
            _switchSoundNotification = view.FindViewById<SwitchCompat>(Resource.Id.switchSoundNotification);
            _switchMrngNotification = view.FindViewById<SwitchCompat>(Resource.Id.switchMrngNotification);
            _seekBar = view.FindViewById<SeekBar>(Resource.Id.seekBar);
            _imageView = view.FindViewById<ImageView>(Resource.Id.imageView);
            _imgUpdateWhitelist = view.FindViewById<ImageView>(Resource.Id.imgUpdateWhitelist);
            _txtWhiteListLastUpdated = view.FindViewById<TextView>(Resource.Id.txtWhiteListLastUpdated);
            _txtFar = view.FindViewById<TextView>(Resource.Id.textFar);
            _txtNormal = view.FindViewById<TextView>(Resource.Id.textNormal);
            _txtNear = view.FindViewById<TextView>(Resource.Id.textNear);
            _txtDoors = view.FindViewById<TextView>(Resource.Id.txtDoors);
            _btnsaveUserPreferences = view.FindViewById<Button>(Resource.Id.btnSaveUserPreferences);
            _imgAdvanceSetting = view.FindViewById<ImageView>(Resource.Id.imgAdvanceSettings);
            _txtAdvanceSetting = view.FindViewById<TextView>(Resource.Id.txtAdvanceSetting);
            _txtRefreshReaders = view.FindViewById<TextView>(Resource.Id.txtRefreshReaders);
            _txtAppLastUpdate = view.FindViewById<TextView>(Resource.Id.txtAppLastUpdate);
            _txtAppLastUpdateTime = view.FindViewById<TextView>(Resource.Id.txtAppLastUpdateTime);
            _txtAppUpdate = view.FindViewById<TextView>(Resource.Id.txtAppUpdate);
            _txtLastAppUpdatedOn = view.FindViewById<TextView>(Resource.Id.txtLastAppUpdatedOn);
            _txtRefreshedOn = view.FindViewById<TextView>(Resource.Id.txtRefreshedOn);
            _txtRunningVersion = view.FindViewById<TextView>(Resource.Id.txtRunningVersion);
            _txtLastUpdateOn = view.FindViewById<TextView>(Resource.Id.txtLastUpdateOn);
            _relativeAppUpdates = view.FindViewById<RelativeLayout>(Resource.Id.relativeAppUpdates);
            _relativeLayoutRefresh = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutRefresh);
            _layoutUpdatedReaders = view.FindViewById<RelativeLayout>(Resource.Id.layoutUpdatedReaders);
            // Screen size in density-independent units: pixels divided by density, e.g. 1920 px at
            // density 3.0 gives 640.
            int height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            int width = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            int _ = (4 * height + width) / 5;
            // Text size scales with screen height: 0.01923 × 640 = 12.3, truncated to 12.
            _txtLastUpdateOn.TextSize = (int)(0.01923 * height);
            _txtWhiteListLastUpdated.TextSize = (int)(0.01923 * height);
            _txtRunningVersion.TextSize = (int)(0.01923 * height);
            _txtRefreshedOn.TextSize = (int)(0.01923 * height);
            _txtLastAppUpdatedOn.TextSize = (int)(0.01923 * height);
            _txtAppLastUpdate.TextSize = (int)(0.01923 * height);
            _txtAppLastUpdateTime.TextSize = (int)(0.01923 * height);
            _elevatorbutton = view.FindViewById<ImageView>(Resource.Id.imageViewelevator);
            _elevatorview = view.FindViewById<View>(Resource.Id.viewelevator);
            _imgUpdate = view.FindViewById<ImageView>(Resource.Id.imgUpdate);
            elevatorprefernces = view.FindViewById<LinearLayout>(Resource.Id.elevatorpref);
            _mrng_notifications = view.FindViewById<TextView>(Resource.Id.mrng_notifications);
            _textElevatorPrefer = view.FindViewById<TextView>(Resource.Id.textelevatorprefer);
            _relativeSetting = view.FindViewById<LinearLayout>(Resource.Id.linearSetting);

            // keyboard will be hidden if its open
            InputMethodManager imm = (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
            // Closes the soft keyboard if it is open, using this view's window token.
            if (imm.IsActive)
            {
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
            // Flags are cleared before the handlers are attached, so only changes made on this
            // visit mark preferences for saving.
            IsSoundSwitch = IsVibrateSwitch = IsMrgNotificationSwitch = IsDoorAdjustBarchange = false;

            // The icon and its whole row both open advanced settings.
            _imgAdvanceSetting.Click += _imgAdvanceSetting_Click;
            _relativeSetting.Click += _imgAdvanceSetting_Click;
            // The installed version name is shown in the view held by _txtRefreshedOn.
            PackageInfo info = Activity.PackageManager.GetPackageInfo(Activity.ApplicationContext.PackageName, 0);
            _txtRefreshedOn.Text = info.VersionName;

            _imgUpdateWhitelist.Click += _imgUpdateWhitelist_Click;
            _relativeLayoutRefresh.Click += _imgUpdateWhitelist_Click;
            _relativeAppUpdates.Click += _relativeAppUpdates_Click;
            elevatorprefernces.Click += Elevatorprefernces_Click;
            // Fonts, elevator visibility and initial values are applied after all views are bound.
            SetViewTypeFace();
            ElevatorPrefernces();
            InitializeEvents();
            return view;
        }

        /// <summary>
        /// Method to open app in playstore
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _relativeAppUpdates_Click(object sender, EventArgs e)
        {
            // CheckAppUpdate is async void, so it returns at its first await and the date labels
            // below refresh before the check finishes. Its exceptions are caught inside it, not
            // here.
            try
            {
                DroidUtilities.GetSettingFromManifestFile(Activity);
                CheckAppUpdate();
                string[] dates = ConvertLongToDateTime();
                _txtAppLastUpdate.Text = dates[0];
                _txtAppLastUpdateTime.Text = dates[1];
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CheckAppUpdates.Click", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Convert Long To DateTime to diaply format
        /// </summary>
        /// <returns>Converted dateTime in string array</returns>
        private string[] ConvertLongToDateTime()
        {
            try
            {
                
                // LastUpdateTime is milliseconds since the Unix epoch in UTC. It is added to a UTC
                // epoch and converted to local time.
                long lastUpdatedTime = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).LastUpdateTime;
                start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                dateTime = start.AddMilliseconds(lastUpdatedTime).ToLocalTime();
                appLastUpdatedon = dateTime.ToString(dateFormat, CultureInfo.InvariantCulture);
                // Produces two elements: [0] is the date and [1] is the time, which keeps a
                // leading space.
                return appLastUpdatedon.Split(',');
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("ConvertLongToDateTime", e.Message, LogType.Exception);
                // On failure the format patterns stand in as text, so callers that index [0] and
                // [1] still get two elements.
                string[] dateTime = new string[] { "MM - dd - yyyy", "hh:mm:ss tt" };
                return dateTime;

            }
        }

        /// <summary>
        /// Awaits CheckValidUser. On success, a negative CompareVersion result opens this package's
        /// store listing; zero or positive shows the up-to-date alert. The finally block hides the
        /// loading dialog whether the check failed, threw or succeeded.
        /// </summary>
        private async void CheckAppUpdate()
        {
            try
            {
                bool status = await CheckValidUser();
                if (status)
                {
                    if (DroidUtilities.CompareVersion() < 0)
                    {
                        string appPackageName = Android.App.Application.Context.PackageName;
                        Intent intent = new Intent(Intent.ActionView);
                        // The market scheme needs an app that handles it; if StartActivity throws,
                        // the catch below logs the error.
                        intent.SetData(Android.Net.Uri.Parse("market://details?id=" + appPackageName));
                        StartActivity(intent);
                    }
                    else
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.GaldarixBle), "Your app is up to date.");
                        });
                    }
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("About", ex.Message, LogType.Exception);
            }
            finally
            {
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }

        private void Elevatorprefernces_Click(object sender, EventArgs e)
        {
            // Swaps the host container's content and records it on the back stack, so Back returns
            // here. CommitAllowingStateLoss lets the commit go through even after state has been
            // saved.
            ParentFragmentManager.BeginTransaction().Replace(Resource.Id.nav_host_fragment, new ElevatorPreferencesFragment()).AddToBackStack("Elevator Preferences").CommitAllowingStateLoss();
        }

        public override void OnResume()
        {
            // Elevator visibility is checked again on resume, because a refresh or another screen
            // may have changed it; the receiver registered here is unregistered in OnPause, OnStop
            // and OnDestroy.
            base.OnResume();
            ElevatorPrefernces();
            DroidUtilities.RegisterNotificationReciever(Activity);
        }
        public override void OnPause()
        {
            base.OnPause();
            ElevatorPrefernces();
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }
        public override void OnStop()
        {
            base.OnStop();
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            DroidUtilities.UnRegisterNotificationReciever(Activity);
        }
        /// <summary>
        /// Elevator preference in Setting Screen
        /// </summary>
        private void ElevatorPrefernces()
        {
            try
            {
                // The preference row and its divider view are always shown or hidden together.
                isShowElevatorPref = DroidUtilities.ShowElevatorPreferences();
                if (!isShowElevatorPref)
                {
                    elevatorprefernces.Visibility = ViewStates.Gone;
                    _elevatorview.Visibility = ViewStates.Gone;
                }
                else
                {
                    elevatorprefernces.Visibility = ViewStates.Visible;
                    _elevatorview.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Elevatorpreferneces", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Set Font to View items
        /// </summary>
        private void SetViewTypeFace()
        {
            try
            {
                // The toolbar title view from MainActivity gets the heavy font too.
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, ((MainActivity)Activity)._textview);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtDoors);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtFar);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtNear);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _txtNormal);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtNotifications);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _textElevatorPrefer);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtViewSound);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtVibrate);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _mrng_notifications);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtRefreshReaders);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtAppUpdate);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Light, _txtLastAppUpdatedOn);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Light, _txtRefreshedOn);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Light, _txtRunningVersion);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Light, _txtWhiteListLastUpdated);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Light, _txtLastUpdateOn);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Light, _txtAppLastUpdate);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Light, _txtAppLastUpdateTime);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Regular, _btnsaveUserPreferences);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _txtAdvanceSetting);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetViewTypeFace", ex.Message, LogType.Exception);
            }
        }

        private void _imgAdvanceSetting_Click(object sender, EventArgs e)
        {
            // The save runs only when a control changed, and it runs in the background. Navigation
            // goes ahead at once, so the save may finish after the next fragment is showing.
            if (IsSoundSwitch || IsVibrateSwitch || IsMrgNotificationSwitch || IsDoorAdjustBarchange)
                _ = Task.Run(async () =>
                  {
                      await MainActivity.SavePreferences(Activity);
                  });
            ParentFragmentManager.BeginTransaction().Replace(Resource.Id.nav_host_fragment, new AdvanceSettingsFragment()).AddToBackStack("Advanced Settings").CommitAllowingStateLoss();
        }

        private void InitializeEvents()
        {
            // When no reader-list time was ever stored, the formatted DateTime.MinValue is shown.
            _txtWhiteListLastUpdated.Text = SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("ReaderListUpdateTime", DateTime.MinValue).ToString(dateFormat, CultureInfo.InvariantCulture);
            string[] dates = ConvertLongToDateTime();
            _txtAppLastUpdate.Text = dates[0];
            _txtAppLastUpdateTime.Text = dates[1];
            // The bar's range 0..8 maps to door values -4..+4 through progress = value + 4. A
            // stored -2 gives 2, and the default 0 gives the middle position 4. Math.Abs reflects
            // values below -4; for example, -6 gives 2.
            _seekBar.Max = 8;
            // Preference ids are 4 for door, 1 for sound, 12 for morning notifications and 3 for
            // vibrate. LocalSaveAppPreferences writes the same ids.
            var doorValue = _appPreferences.FirstOrDefault(x => x.Id == 4);
            int value = 0;
            if (doorValue != null)
            {
                value = doorValue.Value;
            }
            _seekBar.Progress = Math.Abs(value + 4);
            seekbarposition = _seekBar.Progress;
            var soundValue = _appPreferences.FirstOrDefault(x => x.Id == 1);
            int value1 = 0;
            if (soundValue != null)
            {
                value1 = soundValue.Value;
            }
            // Convert.ToBoolean treats any nonzero value as checked.
            _switchSoundNotification.Checked = Convert.ToBoolean(value1);

            var MrngValue = _appPreferences.FirstOrDefault(x => x.Id == 12);
            int value2 = 0;
            if (MrngValue != null)
            {
                value2 = MrngValue.Value;
            }
            // Id 12 is stored inverted: 0 means checked. LocalSaveAppPreferences writes 0 when the
            // switch is checked, to match.
            _switchMrngNotification.Checked = value2 == 0 ? true : false;

            // Vibrate defaults to 1 (on) when nothing is stored, unlike the other preferences. A
            // device without a vibrator gets the switch unchecked and disabled.
            if (Application.Context.GetSystemService(Context.VibratorService) is Android.OS.Vibrator vibratorservice && vibratorservice.HasVibrator)
            {
                var vibrate = _appPreferences.FirstOrDefault(x => x.Id == 3);
                int value3 = 1;
                if (vibrate != null)
                {
                    value3 = vibrate.Value;
                }
                _switchVibrate.Checked = Convert.ToBoolean(value3);
            }
            else
            {
                _switchVibrate.Checked = false;
                _switchVibrate.Enabled = false;
            }
            // Handlers are attached only after the initial values are set, so loading the screen
            // does not set the change flags or start saves.
            _switchMrngNotification.CheckedChange += _switchMrngNotification_CheckedChange;
            _switchSoundNotification.CheckedChange += _switchSoundNotification_CheckedChange;
            _switchVibrate.CheckedChange += _switchVibrate_CheckedChange;
            _seekBar.ProgressChanged += _seekBar_ProgressChanged;
        }

        private void _seekBar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // The flag is set and the save starts before the suspension check, so a suspended
            // account still sends a save request.
            IsDoorAdjustBarchange = true;
            isPopupShown = true;
            _ = Task.Run(async () =>
               {
                   await MainActivity.SavePreferences(Activity);
               });

            if (ApplicationStartup.IsSuspendedorDeactivated)
            {
                Activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(Android.App.Application.Context, "Your account is no longer active, please contact your authorizer for more information.", ToastLength.Short).Show();
                });
                // Moves the bar back to its loaded position and locks it. Any later change runs
                // this handler again and re-enables the bar only if the account is no longer
                // suspended.
                _seekBar.Progress = seekbarposition;
                _seekBar.Enabled = false;
                return;
            }
            _seekBar.Enabled = true;
        }

        private void _switchVibrate_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Marks vibrate as changed and saves it in the background; ToggleButton then reverts
            // the switch if the account is suspended.
            IsVibrateSwitch = true;
            isPopupShown = false;
            _ = Task.Run(async () => { await MainActivity.SavePreferences(Activity); });
            ToggleButton(_switchVibrate);
        }

        private void _switchSoundNotification_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            isPopupShown = false;
            IsSoundSwitch = true;
            _ = Task.Run(async () => { await MainActivity.SavePreferences(Activity); });
            ToggleButton(_switchSoundNotification);
        }

        private void _switchMrngNotification_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            IsMrgNotificationSwitch = true;
            isPopupShown = false;
            _ = Task.Run(async () => { await MainActivity.SavePreferences(Activity); });
            ToggleButton(_switchMrngNotification);
        }
        /// <summary>
        /// When the account is suspended, flips the switch back to its previous state, undoing the
        /// change that raised the handler. Otherwise it does nothing.
        /// </summary>
        public static void ToggleButton(SwitchCompat switchCompat)
        {
            if (ApplicationStartup.IsSuspendedorDeactivated)
            {
                if (switchCompat.Checked)
                {
                    switchCompat.Checked = false;
                }
                else
                {
                    switchCompat.Checked = true;
                }
            }
        }

        private async Task<bool> CheckValidUser()
        {
            // Starts as failure; it becomes true only when the reader response reports success.
            Issuccess = false;
            // A missing network only raises an alert; the method still goes on to the reachability
            // check and the service call.
            if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
            {
                Activity.RunOnUiThread(() =>
                {
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity,Resource.String.GaldarixBle), GetString(Resource.String.network));
                });
            }
            // Shows the loading dialog for up to 10 seconds; both exit paths below hide it.
            DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
            if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
            {
                Activity.RunOnUiThread(() =>
                {
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.GaldarixBle), GetString(Resource.String.network));
                });
            }

            var response = new ServiceResponse<AuthorizedReadersResponse>();
            // When the stored "NeeToUpdatePK" flag is set, the PKOC update is sent and awaited
            // before the authorized-reader request. The two calls run one after the other on
            // background threads.
            bool isAssignedPKOC = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("NeeToUpdatePK");
            ServiceResponse<UpdatePKOCResponse> responsePK = new ServiceResponse<UpdatePKOCResponse>();
            if(isAssignedPKOC)
            {
                var updatePKOCRequest = new UpdatePKOCRequest
                {
                    PKOC = DroidUtilities.GetPKOC()
                };
               
                    await Task.Factory.StartNew(() =>
                    responsePK = ServiceHelper.UpdatePKOCRequest(Android.App.Application.Context, updatePKOCRequest, false));
                
                 await Task.Factory.StartNew(() => response = ServiceHelper.GetAuthorizedReaders(Android.App.Application.Context));
            }
            else
                await Task.Factory.StartNew(() => response = ServiceHelper.GetAuthorizedReaders(Android.App.Application.Context));

            // A null response triggers a short toast asking the user to try again.
            if (response == null)
            {
                Activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(Android.App.Application.Context, "The request did not go through. Please try again.", ToastLength.Short).Show();
                });
            }

            if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
            {
                Activity.RunOnUiThread(() =>
                {
                    // The service message is used when present; otherwise a fixed inactive-account
                    // text is shown.
                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.GaldarixBle), string.IsNullOrEmpty(response.Message) ? "Your account is no longer active, please contact your authorizer for more information." : response.Message);
                });
            }

            if (response.IsSuccess)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                Issuccess = true;
            }
            // Hides the dialog on the failure path too; success hides it above as well.
            DroidUtilities.HideCurrentDialog(Activity);
            return Issuccess;
        }

        private void _imgUpdateWhitelist_Click(object sender, EventArgs e)
        {
            // The refresh runs on the thread pool, which is why RefreshReadersWhiteList posts its
            // view updates through RunOnUiThread.
            _ = Task.Run(async () =>
              {
                  await RefreshReadersWhiteList();
              });
        }

        /// <summary>
        /// Validates the user through CheckValidUser, then on the UI thread updates the timestamp
        /// and brings the menu in line with the current reader data. A failed check changes
        /// nothing. On an exception the dialog is hidden and the error is logged.
        /// </summary>
        private async Task RefreshReadersWhiteList()
        {
            try
            {
                bool status = await CheckValidUser();

                if (status)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Re-reads ReaderListUpdateTime from storage after the service call,
                            // so the label shows the stored value.
                            _txtWhiteListLastUpdated.Text = SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("ReaderListUpdateTime", DateTime.MinValue).ToString(dateFormat, CultureInfo.InvariantCulture);
                            Toast.MakeText(Android.App.Application.Context, "Reader List Updated.", ToastLength.Short).Show();
                            // Remote unlock, digital key and parking menu items are each added or
                            // removed according to the current reader data.
                            if (DroidUtilities.RemoteUnlockEnable())
                            {
                                MainActivity.AddRemoteUnlockItem();
                            }
                            else
                            {
                                MainActivity.RemoveRemoteUnlockItem();
                            }
                            if (!DroidUtilities.IsAnyOverlayReaderInScope())
                            {
                                MainActivity.RemoveManageDigitalKeyItem();
                            }
                            else
                            {
                                MainActivity.AddManageDigitalKeyItem();
                            }

                            // The parking item is removed only when there is no parking option and
                            // no TORRAVIO access; otherwise it is modified.
                            if (DroidUtilities.ShowEditParkingProfile() == ParkingOption.NoParking && !DroidUtilities.UserHasTORRAVIOAccess())
                            {
                                MainActivity.RemoveParkingItemFromMenu();
                            }
                            else
                            {
                                MainActivity.ModifyParkingItemInMenu();
                            }
                            // Elevator visibility is recomputed, since the new reader list may
                            // change it.
                            ElevatorPrefernces();
                            DroidUtilities.HideCurrentDialog(Activity);

                        }
                        catch (System.Exception ex)
                        {
                            DroidUtilities.LogAnalytics("RefreshReadersWhiteList", ex.Message, LogType.Exception);
                        }
                    });
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("RefreshReadersWhiteList", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Reads the stored list and, when the account is active and any change flag is set,
        /// inserts or updates ids 1, 12, 3 and 4 from the static views. For an active account the
        /// list is written back even when no flag is set. Returns null if the storage read throws.
        /// If a later step throws, it returns the list as changed in memory but not written.
        /// </summary>
        public static List<AppPreferences> LocalSaveAppPreferences()
        {
            List<AppPreferences> _appPreferences = null;
            try
            {
                _appPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get("UserPreferences", new List<AppPreferences>());
                if (!ApplicationStartup.IsSuspendedorDeactivated)
                {
                    if (IsSoundSwitch || IsVibrateSwitch || IsMrgNotificationSwitch || IsDoorAdjustBarchange)
                    {
                        var sound = _appPreferences.Find(x => x.Id == 1);
                        if (sound == null)
                        {
                            _appPreferences.Add(new AppPreferences { Id = 1, Value = Convert.ToInt32(_switchSoundNotification.Checked) });
                        }
                        else
                        {
                            sound.Value = Convert.ToInt32(_switchSoundNotification.Checked);
                        }
                        var Morning = _appPreferences.Find(x => x.Id == 12);
                        if (Morning == null)
                        {
                            // The same inverted encoding as the load: checked is stored as 0 and
                            // unchecked as 1.
                            _appPreferences.Add(new AppPreferences { Id = 12, Value = _switchMrngNotification.Checked ? 0 : 1 });
                        }
                        else
                        {
                            Morning.Value = _switchMrngNotification.Checked ? 0 : 1;
                        }
                        var vibrate = _appPreferences.Find(x => x.Id == 3);
                        if (vibrate == null)
                        {
                            _appPreferences.Add(new AppPreferences { Id = 3, Value = Convert.ToInt32(_switchVibrate.Checked) });
                        }
                        else
                        {
                            vibrate.Value = Convert.ToInt32(_switchVibrate.Checked);
                        }
                        var door = _appPreferences.Find(x => x.Id == 4);
                        if (door == null)
                        {
                            // Reverses the load mapping: door = progress − 4, so progress 6 stores
                            // 2 and progress 0 stores −4.
                            _appPreferences.Add(new AppPreferences { Id = 4, Value = Convert.ToInt32(_seekBar.Progress - 4) });
                        }
                        else
                        {
                            door.Value = Convert.ToInt32(Convert.ToInt32(_seekBar.Progress - 4));
                        }
                    }
                    SimpleStorage.EditGroup("MkMobileStorage").Put("UserPreferences", _appPreferences);
                }
            }
            catch (Exception ex)
            {
                // Failures here go to the Android debug log, not to the analytics log used
                // elsewhere in this class.
                Android.Util.Log.Debug("SettingsFragment", "Exception: LocalSaveAppPreferences " + ex.Message);
            }
            return _appPreferences;
        }
    }
}
