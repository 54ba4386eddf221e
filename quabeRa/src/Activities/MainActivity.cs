/*
 * Hosts the app's main screen: a toolbar, a drawer holding an expandable menu, a footer row of
 * image buttons and one content frame whose fragment is swapped on every navigation. Screens are
 * pushed with back-stack names, and GetCurrentFragmentName and GetPreviousFragmentName read those
 * names back, so back presses, toolbar clicks and menu logic all decide by comparing string
 * literals with the top entries. Many fields are static so that fragments, receivers and the
 * static menu helpers can reach the toolbar, footer, drawer and menu lists without holding the
 * activity. OnCreate must run first: it fills the static views and lists, decides on permission
 * prompts and builds the first screen, and the handlers and helpers after it rely on that setup.
 * Stored settings come from the SimpleStorage group "MkMobileStorage", and network work runs on
 * thread-pool tasks that come back to the UI thread before they touch views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using alraVo.Common;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using Square.Picasso;
using Unity;
using AlertDialog = Android.App.AlertDialog;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using GlimpseData = quabeRa.Helper.GlimpseData;
using GlimpseInfo = quabeRa.Helper.GlimpseInfo;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Constants = quabeRa.Helper.Constants;
using Feature = alraVo.Common.Feature;

namespace quabeRa.Activities
{
    [Activity(Label = "Home", Exported = true, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation,
      ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.StateHidden
      | Android.Views.SoftInput.AdjustResize)]

    public class MainActivity : BaseActionBarActivity, ListView.IOnItemClickListener, View.IOnClickListener
    {
        /// <summary>
        /// Adapter over the drawer's header and child collections. It is static so the static
        /// add/remove helpers can call NotifyDataSetChanged after they edit the lists it wraps.
        /// </summary>
        static ExpandableListAdapter listAdapter;
        public static ExpandableListView _drawerList;
        /// <summary>
        /// Drawer group titles. The add/remove helpers find entries by their exact title text, so
        /// the titles FnGetMenuItems produces must match the literals used in this class.
        /// </summary>
        public static List<string> listDataHeader = null;
        /// <summary>
        /// Parallel copy of the drawer titles. Every helper that inserts or removes a title in
        /// listDataHeader does the same thing here at the same index, which keeps the two lists
        /// aligned.
        /// </summary>
        public static List<string> _items = null;
        /// <summary>
        /// Child rows of the drawer, keyed by header title. Only the "Parking" entry is edited in
        /// this class, by ModifyParkingItemInMenu.
        /// </summary>
        static Dictionary<string, List<string>> listDataChild;
        /// <summary>
        /// Read once in OnCreate; it decides whether the footer button held in _imgMyGaldarix is
        /// visible.
        /// </summary>
        UserType _userType;
        public View INFView { get; private set; }
        /// <summary>
        /// Kept as a field so the biometric prompt object and its event subscriptions live on after
        /// the footer click lambda that creates them has returned.
        /// </summary>
        private FingerPrintInfo fingerPrintInfo;
        public static DrawerLayout _drawerLayout;
        public ActionBarDrawerToggle _drawerToggle;
        private readonly CustomDrawerAdapter _adapter;
        public TextView _textview;
        private static FrameLayout _frameLayout;
        public Android.Views.IMenu Menu { get; private set; }
        public static Toolbar _toolbar;
        /// <summary>
        /// The storage group of the user's token, e-mail and PIN.
        /// </summary>
        public static string MkMobileStorageId = StorageConstants.MkMobileStorage;
        /// <summary>
        /// Start x offset for the next TranslateAnimation in the fallback drawer-slide path, so
        /// each animation continues from where the last one stopped.
        /// </summary>
        private static float _lastTranslate = 0.0f;
        /// <summary>
        /// Time in milliseconds of the last back press on the home screen. OnBackPressed compares
        /// it with TIME_INTERVAL to detect a second press.
        /// </summary>
        private long _backPressed;
        private bool _isForgotPin;
        private bool _isSetNewPin;
        /// <summary>
        /// Static reference to the most recently created instance. The static SavePreferences uses
        /// it to show alerts on the UI thread.
        /// </summary>
        public static Activity _context;
        /// <summary>
        /// Window in milliseconds for the double back press that closes the activity from the home
        /// screen.
        /// </summary>
        private static readonly int TIME_INTERVAL = 2000;
        public static PushNotificationReciever NotificationReciever;
        public static ImageButton _imgHome, _imgGlimpse;
        public static RelativeLayout _rLayoutFooter;
        public static ImageButton _imgMyGaldarix;
        List<GlimpseReader> glimpseReaders;
        /// <summary>
        /// Results of the last glimpse fetch. FetchGlimpseData replaces it with a new list, which
        /// is left empty when the service reports failure.
        /// </summary>
        public static List<GlimpseData> GlimpseDataList;
        private readonly int REQUEST_LOCATION;
        /// <summary>
        /// Back handling clears this flag, and the first back press on the home screen sets it
        /// again.
        /// </summary>
        public static bool IsLocationPopUpLaunched = true;
        /// <summary>
        /// Static, so the update prompt in OnCreate is shown at most once per process, even if the
        /// activity is created again.
        /// </summary>
        public static bool IsLaunched;
        EmergencyDetails emergencyDetails;
        /// <summary>
        /// Holds the PIN dialog shown most recently; each path that shows a PIN dialog replaces it.
        /// </summary>
        private static DialogFragment dialogFragment;
        public static TextView _tvToolbarRightButton;
        /// <summary>
        /// The whole setup runs inside one try block. An exception is only logged, so any step
        /// after the failing one is skipped and later handlers may find their static views unset.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // Xamarin.Essentials needs the activity and its saved state before any of its APIs
                // are used.
                Xamarin.Essentials.Platform.Init(this, bundle);
                SetContentView(Resource.Layout.DrawerLayout);
                // Set before the rest of the setup so static helpers called from here already see
                // this instance.
                _context = this;
                // SimpleStorage must have a context before the EditGroup reads below.
                SimpleStorage.SetContext(this);
                _userType = SimpleStorage.EditGroup("MkMobileStorage").Get<UserType>(Constants.UserType);
                var isIC = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsIC, false);
                emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.EmergencyDetails, default(EmergencyDetails));
                _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(_toolbar);
                // The icon and title are cleared because the screen title is shown in the custom
                // TextView _textview inside the toolbar.
                SupportActionBar.SetIcon(null);
                SupportActionBar.Title = null;
                _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                _textview = _toolbar.FindViewById<TextView>(Resource.Id.ToolbarSettingTittle);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _textview);
                _drawerList = FindViewById<ExpandableListView>(Resource.Id.drawer);
                _imgHome = FindViewById<ImageButton>(Resource.Id.ibHomeGaldarixPresence);
                _imgGlimpse = FindViewById<ImageButton>(Resource.Id.ibGlimpse);
                _rLayoutFooter = FindViewById<RelativeLayout>(Resource.Id.FooterLayout);
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                _imgMyGaldarix = FindViewById<ImageButton>(Resource.Id.ibHomeMyGaldarix);
                _drawerList.SetBackgroundColor(global::Android.Graphics.Color.White);

                // Only BLE and TORRAVIO are handled; for any other user type the button keeps the
                // visibility set in the layout.
                switch (_userType)
                {
                    case UserType.BLE:
                        _imgMyGaldarix.Visibility = ViewStates.Invisible;
                        break;
                    case UserType.TORRAVIO:
                        _imgMyGaldarix.Visibility = ViewStates.Visible;
                        break;
                }

                if (DroidUtilities.GlimpseEnable())
                {
                    _imgGlimpse.Visibility = ViewStates.Visible;
                }
                else
                {
                    _imgGlimpse.Visibility = ViewStates.Invisible;
                }

                // The permission checks and prompts run only for users that DroidUtilities does
                // not report as non-BLE.
                if (!DroidUtilities.IsNonBLEUser())
                {
                    DroidUtilities.UpdatePermissionFlags();
                    // Reloads the stored counters and "popup shown" flags, so the reminder
                    // decisions below use the values saved by earlier prompts.
                    ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage")
                      .Get<PermissionsSimpleStorage>("PermissionsSimpleStorage", new PermissionsSimpleStorage());

                    // Android reports a rationale as true after a single denial, and false both
                    // before the first request and after a permanent denial. A permission counts
                    // as "don't remind" only when the stored popup flag is set and no rationale is
                    // reported.
                    var shouldShowLocationRationale = ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessCoarseLocation) ||
                                                         ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation);
                    var locationPermissionDontRemind = !shouldShowLocationRationale && ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown;
                    var dontRemindActivityRecognitionPermission = !ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ActivityRecognition) &&
                                                                                                            ApplicationStartup.PermissionsSimpleStorage.ActivityPopupShown;
                    var dontRemindReadPhoneStatePermission = !ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadPhoneState) &&
                                                                                                            ApplicationStartup.PermissionsSimpleStorage.ReadPhoneStatePopupShown;
                    // A separate background location permission exists only from API 29. Below
                    // that, or once the popup count reaches 2, there is no reminder: a count of 1
                    // still prompts, a count of 2 stops.
                    var dontRemindBackgroundPermission = (int)Android.OS.Build.VERSION.SdkInt < 29 || ApplicationStartup.PermissionsSimpleStorage.BackgroundLocationPopupCount >= 2;
                    // The scan and connect permissions exist from API 31. Reminders stop once the
                    // popup has been shown and either permission no longer reports a rationale.
                    var dontRemindBluetoothPermission = (int)Android.OS.Build.VERSION.SdkInt < 31 ||
                                                        ((!ShouldShowRequestPermissionRationale(Android.Manifest.Permission.BluetoothScan) || !ShouldShowRequestPermissionRationale(Android.Manifest.Permission.BluetoothConnect)) &&
                                                                                                           ApplicationStartup.PermissionsSimpleStorage.BluetoothPopupShown);
                    // Precise location is only separate from approximate location from API 31; as
                    // with background location, reminders stop after two popups.
                    bool preciseLocationDontRemind = (int)Android.OS.Build.VERSION.SdkInt < 31 || ApplicationStartup.PermissionsSimpleStorage.PreciseLocationPopupCount >= 2;
                    // The notification permission exists only from API 33.
                    var notificationDontRemind = (int)Android.OS.Build.VERSION.SdkInt < 33 || (!ShouldShowRequestPermissionRationale(Android.Manifest.Permission.PostNotifications)
                                                                                        && ApplicationStartup.PermissionsSimpleStorage.NotificationPopupShown);

                    // True when the alert companion package is installed; false adds the alert
                    // popup to the prompt candidates.
                    var alertInstallPopup = DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", this);
                    // OnResume sets this flag back to true, so the prompt is checked again on the
                    // next creation after the app has been resumed.
                    if (ApplicationStartup.IsShowPopUp)
                    {
                        // Any single flag that still asks for a reminder is enough to open the
                        // popup. The two helpers then pick the same highest-priority item, so the
                        // request code matches the permission list.
                        if (!dontRemindBluetoothPermission || !locationPermissionDontRemind || !dontRemindActivityRecognitionPermission ||
                          !dontRemindReadPhoneStatePermission || !dontRemindBackgroundPermission || !preciseLocationDontRemind || !notificationDontRemind || !alertInstallPopup)
                        {
                            PermissionHelper.PermissionPopup(this, GetRequestPermissionCode(locationPermissionDontRemind, dontRemindActivityRecognitionPermission, dontRemindReadPhoneStatePermission,
                                dontRemindBackgroundPermission, dontRemindBluetoothPermission, preciseLocationDontRemind, notificationDontRemind, alertInstallPopup), GetMainActivityPermission(locationPermissionDontRemind, dontRemindActivityRecognitionPermission, dontRemindReadPhoneStatePermission,
                                      dontRemindBackgroundPermission, dontRemindBluetoothPermission, preciseLocationDontRemind, notificationDontRemind, alertInstallPopup), null, "");
                        }
                    }
                }

                // Fills the three static menu collections through out parameters. It must run
                // before the adapter is built from them and before any add/remove helper is
                // called.
                ApplicationStartup.objMainActivity.FnGetMenuItems(this, out listDataHeader, out _items, out listDataChild, _toolbar, _textview, _drawerLayout, _drawerList);
                listAdapter = new ExpandableListAdapter(this, listDataHeader, listDataChild);
                _frameLayout = FindViewById<FrameLayout>(Resource.Id.content_frame);
                // Inflated against the drawer list so it gets matching layout parameters, but not
                // attached to it.
                INFView = LayoutInflater.Inflate(Resource.Layout.listview_header, _drawerList, false);

                // Runs before the adapter is set, so any view it prepares for the drawer is in
                // place when the list first draws.
                ApplicationStartup.objMainActivity.EmergencyStatusVisibility(this, _drawerList);
                _drawerList.SetAdapter(listAdapter);
                // Started without waiting, so a slow or failing registration update never holds up
                // the screen setup.
                UpdateDeviceRegistrationId();
                ApplicationStartup.objMainActivity.MenuClickEvents();
                _drawerList.ItemClick += _drawerList_ItemClick;
                _drawerList.OnItemClickListener = this;
                // The toggle listens to the drawer. Turning off its indicator after SyncState
                // leaves the toolbar navigation icon to SetIconToolbar, and its clicks go to
                // OnClick through the listener set below.
                _drawerToggle = new MyActionBarDrawerToggle(this, _drawerLayout, _toolbar, Resource.String.app_name, Resource.String.app_name);
                _drawerLayout.AddDrawerListener(_drawerToggle);
                _drawerToggle.SyncState();
                _drawerToggle.DrawerIndicatorEnabled = false;

                // A null bundle means a fresh start. On recreation the FragmentManager restores
                // the previous screens itself, and running this again would push a duplicate.
                if (bundle == null)
                {
                    SetOnCreateItem();
                }

                _toolbar.SetNavigationOnClickListener(this);
                SetMainActivityClickEvents();

                // The update prompt needs both the manifest setting to match this fixed value and
                // no earlier prompt in this process. It is then shown only when CompareVersion
                // returns a negative result.
                if (DroidUtilities.GetSettingFromManifestFile(this).Equals("00000000-0000-0000-0000-000000000000") && !IsLaunched)
                {
                    if (DroidUtilities.CompareVersion() < 0)
                    {
                        UpdateLatestVersion(this, Helper.EnterpriseHelper.GetTextForCurrentEnterprise(this, "A new version of GaldarixPresence app is available. Please update to the latest version."));
                        IsLaunched = true;
                    }
                }
                // Runs after SetOnCreateItem, so a notification launch replaces whatever screen
                // that method pushed.
                LoadNotificationFragment();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(MainActivity), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Pushes the notification list when the launching intent carries the extra
        /// "IsForNotificationFragment" with the string value "1"; any other value or a missing
        /// extra does nothing.
        /// </summary>
        private void LoadNotificationFragment()
        {
            try
            {
                if (Intent.GetStringExtra("IsForNotificationFragment") == "1")
                {
                    var homeFragment = new NotificationFragment();
                    // Like the other transactions in this class, it commits even after the state
                    // has been saved; if the activity is then restored, the transaction can be
                    // lost rather than throwing.
                    SupportFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.content_frame, homeFragment)
                        .AddToBackStack("Notifications").CommitAllowingStateLoss();
                    _textview.Text = "Notifications";
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(LoadNotificationFragment), ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Handles the two custom intent actions on every start, not only on creation, so an intent
        /// that reaches an existing instance is still acted on.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            // The null-conditional chain makes a missing intent or action compare as not equal.
            // The match ignores case.
            if (Intent?.Action?.Equals("kastlepresence.action.Open_KPKLock", StringComparison.OrdinalIgnoreCase) == true)
            {
                DroidUtilities.UnlockKPKReader(Intent);
                // Replaces the intent with a copy that has no action, so the next OnStart does not
                // run the unlock a second time.
                Intent = new Intent(Intent).SetAction(null);

            }
            else if (Intent?.Action?.Equals("kastlepresence.action.Open_ElevtorPreference", StringComparison.OrdinalIgnoreCase) == true)
            {
                // The screen is pushed only when the top back-stack entry name is not
                // "ElevatorPreference".
                if (GetCurrentFragmentName() != "ElevatorPreference")
                {
                    var startMainFragment = new ElevatorPreferencesFragment();
                    SupportFragmentManager.BeginTransaction()
                     .Replace(Resource.Id.content_frame, startMainFragment)
                      .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "ElevatorPreferencesFragment")).CommitAllowingStateLoss();
                    EnterpriseHelper.Text(_textview, Android.App.Application.Context, Resource.String.elevator_floor_preferences);
                    SetIconToolbar(1);
                }
            }
        }

        /// <summary>
        /// Picks the permission list for the popup, going through the same priority order as
        /// GetRequestPermissionCode: Bluetooth, then the location group, activity recognition,
        /// phone state, notifications and finally the alert popup. It returns an empty list when
        /// none of them applies.
        /// </summary>
        private List<string> GetMainActivityPermission(bool locationPermissionDontRemind, bool dontRemindActivityRecognitionPermission , bool dontRemindReadPhoneStatePermission, bool dontRemindBackgroundPermission, bool dontRemindBluetoothPermission, bool preciseLocationDontRemind, bool notificationDontRemind, bool alertInstallPopup)
        {
            var permissionList = new List<string>();
            if (!dontRemindBluetoothPermission && !PermissionHelper.HasBluetoothPermission())
            {
                permissionList = PermissionHelper.KPBluetoothPermission();
            }
            else if (!locationPermissionDontRemind && !PermissionHelper.HasLocationPermission() ||
            (!preciseLocationDontRemind && !PermissionHelper.HasPreciseLocation()) || (!dontRemindBackgroundPermission && (!PermissionHelper.HasLocationPermission()) && PermissionHelper.HasForegroundLocationPermission()))
            {
                // Within the location group, missing precise location takes priority. Otherwise
                // the general location list is used, which covers the background case.
                if (!PermissionHelper.HasPreciseLocation())
                {
                    permissionList = PermissionHelper.KPPreciseLocationPermission();
                }
                else
                {
                    permissionList = PermissionHelper.KPLocationPermission();
                }
            }
            else if (!dontRemindActivityRecognitionPermission && !PermissionHelper.HasActivityRecognitionPermission() )
            {
                permissionList = PermissionHelper.KPActivityPermission();
            }
            else if (!dontRemindReadPhoneStatePermission && !PermissionHelper.HasReadPhoneStatePermission())
            {
                permissionList = PermissionHelper.KPReadPhoneStatePermission();
            }
            else if (!notificationDontRemind && !PermissionHelper.HasNotificationPermission())
            {
                permissionList = PermissionHelper.KPNotificationPermission();
            }
            else if (!alertInstallPopup)
            {
                // A marker entry rather than a manifest permission; PermissionHelper receives it
                // together with the AlertPermissionPopup request code.
                List<string> permission = new List<string>{ "AlertPermissionPopup" };               
                permissionList = permission;
            }
            return permissionList;
        }

        /// <summary>
        /// Maps the same flags to a single request code in the same priority order as
        /// GetMainActivityPermission, so the code and the permission list describe one prompt.
        /// Standard is the result when nothing applies.
        /// </summary>
        private PermissionRequestCode GetRequestPermissionCode(bool locationPermissionDontRemind, bool  dontRemindActivityRecognitionPermission, bool dontRemindReadPhoneStatePermission, bool dontRemindBackgroundPermission, bool dontRemindBluetoothPermission, bool preciseLocationDontRemind, bool notificationDontRemind, bool alertPopupShown)
        {
            if (!dontRemindBluetoothPermission && !PermissionHelper.HasBluetoothPermission())
            {
                return PermissionRequestCode.Bluetooth;
            }
            else if (!locationPermissionDontRemind && !PermissionHelper.HasForegroundLocationPermission() ||
            (!preciseLocationDontRemind && !PermissionHelper.HasPreciseLocation()) || (!dontRemindBackgroundPermission && (!PermissionHelper.HasLocationPermission()) && PermissionHelper.HasForegroundLocationPermission()))
            {
                // Missing precise location gives PreciseLocation. Any other case in the location
                // group is reported as RequestBackgroundLocation.
                if (!PermissionHelper.HasPreciseLocation())
                {
                    return PermissionRequestCode.PreciseLocation;
                }
                else
                {
                    return PermissionRequestCode.RequestBackgroundLocation;
                }
            }
            else if (!dontRemindActivityRecognitionPermission && !PermissionHelper.HasActivityRecognitionPermission())
            {
                return PermissionRequestCode.ActivityRecognition;
            }
            else if (!dontRemindReadPhoneStatePermission && !PermissionHelper.HasReadPhoneStatePermission())
            {
                return PermissionRequestCode.ReadPhoneState;
            }
            else if (!notificationDontRemind && !PermissionHelper.HasNotificationPermission())
            {
                return PermissionRequestCode.Notification;
            }
            else if (!alertPopupShown)
            {
                return PermissionRequestCode.AlertPermissionPopup;
            }
            return PermissionRequestCode.Standard;
        }

        /// <summary>
        /// Attaches the three footer button handlers. Each replaces the content frame and, where it
        /// sets the toolbar, uses SetIconToolbar(1) to restore the logo icon.
        /// </summary>
        private void SetMainActivityClickEvents()
        {
            _imgGlimpse.Click += (sender, e) => // Glimpse
            {
                Fragment fragment = null;
                // fragment is null here, so this always creates a new glimpse screen.
                fragment ??= new NewGlimpseFragment();

                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.content_frame, fragment)
                    .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.glimpse)).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.glimpse);
                SetIconToolbar(1);
            };

            _imgHome.Click += (sender, e) =>
            {
                // Does nothing when the home screen is already on top, which stops repeated taps
                // from stacking copies of it.
                if (!GetCurrentFragmentName().Equals(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)))
                {
                    Fragment home = null;
                    home ??= DroidUtilities.GetHomeFragmentInstance();
                    // Leaving App Settings saves the preferences first, in the background. The
                    // isExit=false argument is passed only on this path.
                    if (GetCurrentFragmentName().Equals("App Settings"))
                    {
                        _ = SavePreferences(global::Android.App.Application.Context);
                        Bundle bundle = new();
                        bundle.PutBoolean("isExit", false);
                        home.Arguments = bundle;
                        EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    }
                    SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.content_frame, home)
                      .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                    EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                    SetIconToolbar(1);
                }
            };

            _imgMyGaldarix.Click += (sender, e) =>
            {
                // Ignored when the top entry is already "myGaldarix".
                if (!GetCurrentFragmentName().Equals("myGaldarix"))
                {
                    Fragment myGaldarix = null;
                    FragmentManager fragMngr = SupportFragmentManager;

                    // The forgot-PIN flags are read at click time. A pending forgot-PIN flow wins
                    // over a pending set-new-PIN flow, and the PIN dialog opens only when neither
                    // is set.
                    _isForgotPin = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsForgotPin, false);
                    _isSetNewPin = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsSetNewForgotPin, false);
                    if (_isForgotPin)
                    {
                        myGaldarix = new ForgotPinFragment();
                        // This path uses Commit, which throws if the state has already been saved,
                        // while the other paths allow state loss.
                        fragMngr.BeginTransaction()
                            .Replace(Resource.Id.content_frame, myGaldarix)
                            .AddToBackStack("myGaldarix").Commit();
                    }
                    else if (_isSetNewPin)
                    {
                        myGaldarix = new ForgotPinConfirmFragment();
                        fragMngr.BeginTransaction()
                            .Replace(Resource.Id.content_frame, myGaldarix)
                            .AddToBackStack("myGaldarix").CommitAllowingStateLoss();
                    }
                    else
                    {
                        // After validation, the PIN dialog calls back into GetMyGaldarixToken,
                        // which opens the web view on success.
                        var tapRdrWithPINFragment = new TapRdrWithPINFragment(true);
                        tapRdrWithPINFragment.OnVailidate += GetMyGaldarixToken;

                        fingerPrintInfo = new FingerPrintInfo();
                        // The biometric prompt is used only with fingerprint hardware and API 28
                        // or later; otherwise the PIN dialog opens at once.
                        if (fingerPrintInfo.CheckHardwareExists() && (int)Android.OS.Build.VERSION.SdkInt >= 28)
                        {
                            // Fingerprint results go to the PIN fragment's handler, and a request
                            // for the PIN goes to FingerPrintInfo_OnPINDialogStatus, which shows a
                            // new PIN dialog. In this branch the first fragment itself is never
                            // shown.
                            fingerPrintInfo.OnFingerPrintStatus += tapRdrWithPINFragment.FingerPrintInfo_OnFingerPrintStatus;

                            fingerPrintInfo.OnShowPINDialog += FingerPrintInfo_OnPINDialogStatus;

                            fingerPrintInfo.CancelText = "Use PIN";
                            fingerPrintInfo.Description = "Use TouchID for myGaldarix login";

                            fingerPrintInfo.IsAppBiometricMode = false;
                            fingerPrintInfo.Title = EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "GaldarixPresence");

                            // Started without waiting; the outcome comes back only through the two
                            // events wired above.
                            _ = fingerPrintInfo.VerifyFingerPrint();
                        }
                        else
                        {
                            dialogFragment = tapRdrWithPINFragment;
                            dialogFragment.Show(fragMngr, "fingerprint_auth_fragment");
                        }
                    }
                }
            };
        }

        /// <summary>
        /// An async void event handler, so any exception is caught and logged here instead of
        /// escaping.
        /// </summary>
        private async void FingerPrintInfo_OnPINDialogStatus(bool isPIN)
        {
            try
            {
                // A false value means the PIN dialog is not wanted, and nothing is shown.
                if (isPIN)
                {
                    var pinFragment = new TapRdrWithPINFragment(true);
                    pinFragment.OnVailidate += GetMyGaldarixToken;

                    dialogFragment = pinFragment;
                    dialogFragment.Show(SupportFragmentManager, "fingerprint_auth_fragment");
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics($"Home Fragment : {nameof(FingerPrintInfo_OnPINDialogStatus)}", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Chooses the first screen from boolean intent extras, checked in a fixed order; the first
        /// true extra wins and the method returns. Without any of them, the drawer's home item is
        /// selected.
        /// </summary>
        private void SetOnCreateItem()
        {
            var IsFrmglance = Intent.GetBooleanExtra("Isnotification", false);
            var IsFrmMyGaldarix = Intent.GetBooleanExtra("IsMyGaldarix", false);
            var isFrmEditProfile = Intent.GetBooleanExtra("IsEditProfile", false);
            var isFrmGaldarixService = Intent.GetBooleanExtra("IsGaldarixService", false);
            var isFrmCardHolderDirectory = Intent.GetBooleanExtra("IsDirectory", false);
            var isFrmElevatorPreference = Intent.GetBooleanExtra("IsElevatorPreference", false);

            if (IsFrmglance)
            {
                // The fetch runs without waiting. Its finally block pushes the home screen whether
                // or not the data arrived.
                _ = FetchGlimpseData();
                return;
            }
            else if (IsFrmMyGaldarix)
            {
                Fragment myKatlemenu = null;
                FragmentManager fragMngr = SupportFragmentManager;

                _isForgotPin = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsForgotPin, false);
                _isSetNewPin = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsSetNewForgotPin, false);
                // Same forgot-PIN precedence as the footer button, but this launch path always
                // shows the PIN dialog directly, without the biometric prompt.
                if (_isForgotPin)
                {
                    myKatlemenu = new ForgotPinFragment();
                    fragMngr.BeginTransaction()
                        .Replace(Resource.Id.content_frame, myKatlemenu)
                        .AddToBackStack("myGaldarix").Commit();
                }
                else if (_isSetNewPin)
                {
                    myKatlemenu = new ForgotPinConfirmFragment();
                    fragMngr.BeginTransaction()
                    .Replace(Resource.Id.content_frame, myKatlemenu)
                    .AddToBackStack("myGaldarix").CommitAllowingStateLoss();
                }
                else
                {
                    var fragment = new TapRdrWithPINFragment(true);
                    fragment.OnVailidate += GetMyGaldarixToken;
                    dialogFragment = fragment;
                    dialogFragment.Show(fragMngr, "fingerprint_auth_fragment");
                }
                return;
            }
            else if (isFrmEditProfile)
            {
                Fragment editmyprofile = null;
                editmyprofile = new EditProfileFragment();
                SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.content_frame, editmyprofile)
                .AddToBackStack("myGaldarix").CommitAllowingStateLoss();
                return;
            }
            else if (isFrmGaldarixService)
            {
                var enterpriseservices = new GaldarixServicesFragment();
                SupportFragmentManager.BeginTransaction()
          .Replace(Resource.Id.content_frame, enterpriseservices)
          .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.elevator_floor_preferences)).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.elevator_floor_preferences);
                SetIconToolbar(1);
                return;
            }
            else if (isFrmCardHolderDirectory)
            {
                // The directory extra takes the same path as the service extra: same fragment,
                // same back-stack name, same title.
                var enterpriseservices = new GaldarixServicesFragment();
                SupportFragmentManager.BeginTransaction()
                 .Replace(Resource.Id.content_frame, enterpriseservices)
                 .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.elevator_floor_preferences)).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.elevator_floor_preferences);
                SetIconToolbar(1);
                return;
            }
            else if (isFrmElevatorPreference)
            {
                var startMainFragment = new ElevatorPreferencesFragment();
                SupportFragmentManager.BeginTransaction()
                 .Replace(Resource.Id.content_frame, startMainFragment)
                  .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "ElevatorPreferencesFragment")).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.elevator_floor_preferences);
                SetIconToolbar(1);

                return;
            }
            // Finds the home title in the drawer list. If it is missing, IndexOf gives -1 and that
            // value is passed to SelectItem unchanged.
            var pos = listDataHeader.IndexOf(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "GaldarixPresence"));
            ApplicationStartup.objMainActivity.SelectItem(pos);
        }

        /// <summary>
        /// Returns the name of the top back-stack entry, or an empty string when the stack is empty
        /// or the lookup throws. Most navigation decisions in this class compare this value with
        /// literal names.
        /// </summary>
        public string GetCurrentFragmentName()
        {
            string fragName = string.Empty;
            try
            {
                var fragCount = SupportFragmentManager.BackStackEntryCount;
                fragName = (fragCount > 0) ? SupportFragmentManager.GetBackStackEntryAt(fragCount - 1).Name : "";
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("GetCurrentFragmentName", ex.Message);
            }
            return fragName;
        }

        /// <summary>
        /// Reads the entry two below the count. With 3 entries it returns the name at index 1; with
        /// 2 entries the index is 0, which fails the "&gt; 0" test, so the result is an empty
        /// string, as it is for fewer entries.
        /// </summary>
        public string GetPreviousFragmentName()
        {
            string fragName = string.Empty;
            try
            {
                var fragCount = SupportFragmentManager.BackStackEntryCount;
                fragCount = fragCount - 2;

                fragName = (fragCount > 0) ? SupportFragmentManager.GetBackStackEntryAt(fragCount).Name : "";
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("GetPreviousFragmentName", ex.Message);
            }
            return fragName;
        }

        /// <summary>
        /// Uses the name at childPosition as both the fragment tag and the back-stack name, so
        /// GetCurrentFragmentName later returns that same text.
        /// </summary>
        public void SetChildItemFragment(int childPosition, Fragment fragment, string[] _itemsSupport)
        {
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment, _itemsSupport[childPosition])
                                               .AddToBackStack(_itemsSupport[childPosition]).CommitAllowingStateLoss();
            _drawerList.SetItemChecked(childPosition, true);

        }

        /// <summary>
        /// Runs the device-id update on a thread-pool task. Only exceptions thrown while the update
        /// is being started are caught here; the returned task itself is discarded.
        /// </summary>
        private void UpdateDeviceRegistrationId()
        {
            _ = Task.Factory.StartNew(() =>
            {
                try
                {
                    _ = ServiceHelper.UpdateDeviceId(global::Android.App.Application.Context);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("UpdateDeviceRegisterationId", ex.Message);
                }
            });
        }

        /// <summary>
        /// The number of attempts made is ignored; every validation leads to the same redirect.
        /// </summary>
        private async Task<OnValidateResponse> GetMyGaldarixToken(int numberOfAttemptsMade) => await RedirectToMyGaldarix();

        /// <summary>
        /// Builds the result for the PIN dialog: failure with a message when offline, unreachable
        /// or rejected, success when the service returns a token response. The web view is pushed
        /// separately on the UI thread.
        /// </summary>
        private async Task<OnValidateResponse> RedirectToMyGaldarix()
        {
            OnValidateResponse vResponse = new();
            try
            {

                // Both the connection check and the reachability check give the same message, so
                // the dialog cannot tell the two cases apart.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    vResponse.IsSuccess = false;
                    vResponse.Message = "Network connection unavailable.";
                    return vResponse;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    vResponse.IsSuccess = false;
                    vResponse.Message = "Network connection unavailable.";
                    return vResponse;
                }

                // The loading dialog has a 10-second limit and is hidden right after the
                // synchronous service call returns.
                DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(10), null);
                // The stored PIN is sent, not the text typed into the dialog, and an empty string
                // is sent when none has been stored.
                var pin = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.AlertPin, string.Empty);
                var response = ServiceHelper.MyGaldarixToken(global::Android.App.Application.Context, pin);
                DroidUtilities.HideCurrentDialog(this);
                if (response == null)
                {
                    vResponse.IsSuccess = false;
                    vResponse.Message = "The request did not go through. Please try again.";
                }
                if (response.IsSuccess)
                {
                    vResponse.IsSuccess = true;
                    // The fragment change is posted to the UI thread, so the caller receives
                    // IsSuccess=true before the web view has been pushed.
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            var token = response.Data;
                            // The token is passed into the web view fragment; an empty token shows
                            // an error alert instead.
                            if (!string.IsNullOrEmpty(token))
                            {
                                var mykastlefrag = new MyGaldarixWebviewFragment(response.Data);

                                SupportFragmentManager
                                  .BeginTransaction()
                                  .Replace(Resource.Id.content_frame, mykastlefrag)
                                  .AddToBackStack("Webview")
                                  .CommitAllowingStateLoss();
                            }
                            else
                            {
                                DroidUtilities.ShowAlertBox(this, "Error", EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, "My Galdarix token not found."));
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("RedirectToMyKasatle", ex.Message, LogType.Exception);
                        }
                    });
                }
                else
                {
                    vResponse.IsSuccess = false;
                    vResponse.Message = response.Message;
                }
                return vResponse;
            }
            catch (Exception)
            {
                vResponse.IsSuccess = false;
                vResponse.Message = "The request did not go through. Please try again.";
                DroidUtilities.HideCurrentDialog(this);
                return vResponse;
            }
        }

        /// <summary>
        /// Same as SetChildItemFragment but indexed by drawer position: the name at that position
        /// becomes the tag and the back-stack name, and the row is marked checked.
        /// </summary>
        public void LoadFragment(int position, Fragment fragment, string[] _items)
        {
            _ = SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment, _items[position])
                                               .AddToBackStack(_items[position]).CommitAllowingStateLoss();
            _drawerList.SetItemChecked(position, true);
        }

        /// <summary>
        /// Does nothing until OnCreate has built the list and the adapter. Otherwise it removes the
        /// title from both parallel lists and refreshes the drawer.
        /// </summary>
        public static void RemoveRemoteUnlockItem()
        {
            if(listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (listDataHeader.Any(a => a.Equals("Remote Unlock", StringComparison.OrdinalIgnoreCase)))
            {
                listDataHeader?.Remove("Remote Unlock");
                _items?.Remove("Remote Unlock");
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Same pattern as RemoveRemoteUnlockItem for "Digital Keys"; the list and adapter guards
        /// make it safe to call before the drawer exists.
        /// </summary>
        public static void RemoveManageDigitalKeyItem()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (listDataHeader.Any(a => a.Equals("Digital Keys", StringComparison.OrdinalIgnoreCase)))
            {
                listDataHeader?.Remove("Digital Keys");
                _items?.Remove("Digital Keys");
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Removes "Edit Parking Profile" from both lists when present and refreshes the drawer.
        /// </summary>
        public static void RemoveEditParkingProfile()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (listDataHeader.Any(a => a.Equals("Edit Parking Profile", StringComparison.OrdinalIgnoreCase)))
            {
                listDataHeader?.Remove("Edit Parking Profile");
                _items?.Remove("Edit Parking Profile");
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Removes only the "Parking" header; its entry in listDataChild is left in place.
        /// </summary>
        public static void RemoveParkingItemFromMenu()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (listDataHeader.Any(a => a.Equals("Parking", StringComparison.OrdinalIgnoreCase)))
            {
                listDataHeader?.Remove("Parking");
                _items?.Remove("Parking");
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Inserts "Digital Keys" just after "Remote Unlock". If that title is missing, IndexOf
        /// gives -1, so the index is 0 and the item goes to the top.
        /// </summary>
        public static void AddManageDigitalKeyItem()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (!listDataHeader.Any(a => a.Equals("Digital Keys", StringComparison.OrdinalIgnoreCase)))
            {
                var index = listDataHeader.IndexOf("Remote Unlock") + 1;
                listDataHeader.Insert(index, "Digital Keys");
                _items.Insert(index, "Digital Keys");
                listAdapter.NotifyDataSetChanged();
            }
        }

        public static void RemoveElevatorPreferences()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (listDataHeader.Any(a => a.Equals("Elevator Floor Preferences", StringComparison.OrdinalIgnoreCase)))
            {
                listDataHeader?.Remove("Elevator Floor Preferences");
                _items?.Remove("Elevator Floor Preferences");
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Puts "Remote Unlock" at the second position. AddManageDigitalKeyItem and
        /// ModifyParkingItemInMenu place their items relative to this title.
        /// </summary>
        public static void AddRemoteUnlockItem()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (!listDataHeader.Any(a => a.Equals("Remote Unlock", StringComparison.OrdinalIgnoreCase)))
            {
                listDataHeader.Insert(1, "Remote Unlock");
                _items?.Insert(1, "Remote Unlock");
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Binds the shared adapter to the drawer list again, so the list redraws from the current
        /// static collections.
        /// </summary>
        public static void setDrawerListItems()
        {
            _drawerList.SetAdapter(listAdapter);
        }

        /// <summary>
        /// Inserts after "Edit Profile", or at the top when that title is missing, because IndexOf
        /// gives -1.
        /// </summary>
        public static void AddEditParkingProfile()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (!listDataHeader.Any(a => a.Equals("Edit Parking Profile", StringComparison.OrdinalIgnoreCase)))
            {
                var index = listDataHeader.IndexOf("Edit Profile") + 1;
                listDataHeader.Insert(index, "Edit Parking Profile");
                _items.Insert(index, "Edit Parking Profile");
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Makes sure a "Parking" header exists and then syncs its children. Example: with headers
        /// [A, "Remote Unlock", B], Remote Unlock is at 1 and Parking goes in at 2; without Remote
        /// Unlock the index is 0, so Parking goes in at 1.
        /// </summary>
        public static void ModifyParkingItemInMenu()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (!listDataHeader.Any(a => a.Equals("Parking", StringComparison.OrdinalIgnoreCase)))
            {
                var index = listDataHeader.Any(x => x.Equals("Remote Unlock")) ? listDataHeader.IndexOf("Remote Unlock") : 0;
                listDataHeader.Insert(index + 1, "Parking");
                _items.Insert(index + 1, "Parking");
                listAdapter.NotifyDataSetChanged();
            }

            // Second phase: child rows are shown only when the user has access and
            // ShowEditParkingProfile returns a non-zero value. In every other case the "Parking"
            // children are removed.
            if (listDataHeader.Any(a => a.Equals("Parking", StringComparison.OrdinalIgnoreCase)))
            {
                if(listDataChild == null)
                {
                    return;
                }
                int resultValue =  DroidUtilities.ShowEditParkingProfile();
                bool userHasParkingAccess = DroidUtilities.UserHasTORRAVIOAccess();
                var listDataChildItems = new List<string>();

                if (userHasParkingAccess && resultValue != 0)
                {
                    // Children that are already present are left alone, and the method returns
                    // before the adapter refresh.
                    if (listDataChild.Any(x => x.Key.Equals("Parking") && x.Value.Count > 0))
                    {
                        return;
                    }

                    listDataChildItems.Add("Manage Parking");
                    listDataChildItems.Add("Find Parking");
                    var parkingItems = new List<string>();

                    if (listDataChildItems != null && listDataChildItems.Count > 0)
                    {
                        foreach (var item in listDataChildItems)
                        {
                            parkingItems.Add(item);
                        }
                        // The key is the header text at Parking's index, so it matches the string
                        // the adapter uses for that group.
                        var Key = listDataHeader.IndexOf("Parking");
                        listDataChild.Add(listDataHeader[Key], parkingItems);
                    }
                }
                else
                {
                    // Removing a key that is not there leaves the dictionary unchanged.
                    listDataChild.Remove("Parking");
                }
                listAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Places "Elevator Floor Preferences" after "Edit Parking Profile" when that item exists,
        /// otherwise after "Edit Profile" (or at the top if both are missing).
        /// </summary>
        public static void AddElevatorPreferences()
        {
            if (listDataHeader == null || listAdapter == null)
            {
                return;
            }
            if (!listDataHeader.Any(a => a.Equals("Elevator Floor Preferences", StringComparison.OrdinalIgnoreCase)))
            {
                if (listDataHeader.Any(a => a.Equals("Edit Parking Profile", StringComparison.OrdinalIgnoreCase)))
                {
                    var index = listDataHeader.IndexOf("Edit Parking Profile") + 1;
                    listDataHeader.Insert(index, "Elevator Floor Preferences");
                    _items.Insert(index, "Elevator Floor Preferences");
                    listAdapter.NotifyDataSetChanged();
                }
                else
                {
                    var index = listDataHeader.IndexOf("Edit Profile") + 1;
                    listDataHeader.Insert(index, "Elevator Floor Preferences");
                    _items.Insert(index, "Elevator Floor Preferences");
                    listAdapter.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Clicks on position 0 are ignored. Leaving App Settings through the menu saves
        /// preferences first, as the footer and back paths do.
        /// </summary>
        private void _drawerList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            int position = e.Position;
            if (position != 0)
            {
                if (GetCurrentFragmentName().Equals("App Settings"))
                {
                    _ = SavePreferences(global::Android.App.Application.Context);
                }
                ApplicationStartup.objMainActivity.SelectItem(position);
            }
        }

        /// <summary>
        /// Runs on every return to the screen: it allows permission popups again, reloads the
        /// emergency state and hides the keyboard after a delay.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            ApplicationStartup.IsShowPopUp = true;
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.EmergencyDetails, default(EmergencyDetails));
            ShowNotificationCount();
            // The app-state check repeats on every resume, not only when the activity is first
            // created.
            ApplicationStartup.objMainActivity.ValidateAppState(this);
            DismissKeyboard();

            // When the reader list is not yet up to date, background work is queued to refresh it;
            // the resume itself does not wait for it.
            if (!DroidUtilities.IsReaderListUpdated(global::Android.App.Application.Context))
            {
                Intent serviceIntent = new(global::Android.App.Application.Context, typeof(UpdateReaderListService));
                UpdateReaderListService.EnqueueWork(global::Android.App.Application.Context, serviceIntent);
            }
        }

        /// <summary>
        /// Sends the PKOC value from a background task. It stops quietly unless the device is
        /// validated, registered, holds a security token, is online and can reach the site.
        /// </summary>
        public void UpdatePublicKey()
        {
            _ = Task.Factory.StartNew(async () =>
             {
                 try
                 {
                     SimpleStorage.SetContext(global::Android.App.Application.Context);
                     var isValidated = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsValidated, false);
                     var IsRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsRegistered, false);
                     var securityToken = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.SecurityToken, string.Empty);

                     // Failing this check is logged with the two flag values; the token is left
                     // out of the message.
                     if (!isValidated || !IsRegistered || string.IsNullOrWhiteSpace(securityToken))
                     {
                         DroidUtilities.LogAnalytics(nameof(UpdatePublicKey), $"We are not prcessing request isValidated:{isValidated}, isRegistered:{IsRegistered} ", LogType.Info);
                         return;
                     }

                     if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                     {
                         return;
                     }

                     if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                     {
                         return;
                     }

                     var pkocRequest = new Galdarix.Ble.DataContracts.Request.UpdatePKOCRequest
                     {
                         PKOC = DroidUtilities.GetPKOC()
                     };

                     // The request is sent only while the stored NeeToUpdatePK flag is set.
                     if (SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.NeeToUpdatePK, false))
                     {
                         var response = ServiceHelper.UpdatePKOCRequest(global::Android.App.Application.Context, pkocRequest, true);
                         // A null response makes the comparison false, so only an explicit failure
                         // is logged.
                         if (response?.IsSuccess == false)
                         {
                             DroidUtilities.LogAnalytics(nameof(UpdatePublicKey), $"{response.Message}", LogType.Info);
                         }
                     }
                 }
                 catch (Exception exp)
                 {
                     DroidUtilities.LogAnalytics(nameof(UpdatePublicKey), $"{exp.Message}", LogType.Exception);
                 }
             });
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
        }

        /// <summary>
        /// Same handling as the ItemClick event: position 0 is skipped, App Settings saves first,
        /// then SelectItem runs.
        /// </summary>
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            if (position != 0)
            {
                if (GetCurrentFragmentName().Equals("App Settings"))
                {
                    _ = SavePreferences(global::Android.App.Application.Context);
                }
                ApplicationStartup.objMainActivity.SelectItem(position);
            }
        }

        /// <summary>
        /// Syncs the toggle after restore, so its state matches whether the drawer is open.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            _drawerToggle?.SyncState();
        }

        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            _drawerToggle?.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Chooses the toolbar menu from the emergency state. Every path that inflates a menu uses
        /// one of two emergency menu resources; screens not in the list get no menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            var inflater = MenuInflater;
            Menu = menu;
            var isIC = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsIC, false);
            emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.EmergencyDetails, default(EmergencyDetails));
            int eId = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.EnterpriseId, 0);
            var isAlertRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsGaldarixAlertRegistered, true);
            var GaldarixAlertFlag = Utilities.EvaluateFeatureFlag(SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.SupportedFeatures, new List<Feature>()), FeatureFlagName.KPActiveShooterAlert, eId);
            // Users who are not IC see the emergency menu only for an initiated emergency they
            // started themselves, while IC users see it for any initiated emergency.
            if (!isIC && emergencyDetails != null && emergencyDetails.IsEmergencyInitiatedByMe && emergencyDetails.EmergencyStatus == (int)EmergencyStatus.Initiated)
            {
                var alertInstalled = DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", this);
                // The newer icon set needs the alert package to be installed, the feature flag for
                // this enterprise to be on and the alert registration to be set; otherwise the
                // old-icon menu is used.
                if (alertInstalled && GaldarixAlertFlag && isAlertRegistered)
                    inflater.Inflate(Resource.Menu.menu_deepsea_new_hasemergency, menu);
                else
                    inflater.Inflate(Resource.Menu.menu_deepsea_new_hasemergency_withOldIcon, menu);
            }
            else if (isIC && emergencyDetails != null && emergencyDetails.EmergencyStatus == (int)EmergencyStatus.Initiated)
            {
                var alertInstalled = DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", this);
                if (alertInstalled && GaldarixAlertFlag && isAlertRegistered)
                    inflater.Inflate(Resource.Menu.menu_deepsea_new_hasemergency, menu);
                else
                    inflater.Inflate(Resource.Menu.menu_deepsea_new_hasemergency_withOldIcon, menu);
            }
            else
            {
                // With no emergency, the menu appears only on these named top screens.
                var currentFragmentName = GetCurrentFragmentName();
                if (currentFragmentName.Equals("GaldarixPresence") || currentFragmentName.Equals("TORRAVIO SMITH") ||
                currentFragmentName.Equals("forgotPinConfirm") || currentFragmentName.Equals("Exit") ||
                currentFragmentName.Equals("ObvemexPresence") ||
                currentFragmentName.Equals("Webview") ||
                currentFragmentName.Equals("Glimpse"))
                {
                    inflater.Inflate(Resource.Menu.menu_deepsea_new_hasemergency, menu);
                }
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // This toolbar item opens or closes the drawer on the end side. The item is then still
            // passed on to the drawer toggle and the base class.
            if (item != null && item.ItemId == Resource.Id.imageActiveAlert)
            {
                if (_drawerLayout.IsDrawerOpen(GravityCompat.End))
                {
                    _drawerLayout.CloseDrawer(GravityCompat.End);
                }
                else
                {
                    _drawerLayout.OpenDrawer(GravityCompat.End);
                }
            }
            if (_drawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Back from the directory status screen: if CardHoldersStatusFragment.isShowBList is set,
        /// it returns to the status list with buildID reset to 0; otherwise it goes to the services
        /// screen.
        /// </summary>
        private void HandleDirectoryBackPressed()
        {
            var startMainFragment = new GaldarixServicesFragment();
            var fragmentManager = SupportFragmentManager;
            if (CardHoldersStatusFragment.isShowBList)
            {
                var directoryFragment = new CardHoldersStatusFragment(false);
                Constants.buildID = 0;
                SupportFragmentManager.BeginTransaction()
                                                       .Replace(Resource.Id.content_frame, directoryFragment)
                                                       .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, nameof(CardHoldersStatusFragment)))
                                                       .CommitAllowingStateLoss();
                return;

            }
            else
            {
                fragmentManager.BeginTransaction()
               .Replace(Resource.Id.content_frame, startMainFragment)
               .AddToBackStack("GaldarixServicesFragment")
               .CommitAllowingStateLoss();
            }
        }
        /// <summary>
        /// Maps the top back-stack name to a target screen and pushes it as a new entry rather than
        /// popping. Unmatched names fall through to the home screen, with the location prompt
        /// handled afterwards.
        /// </summary>
        public override void OnBackPressed()
        {
            DismissKeyboard();
            // Cleared on every back press; only the first press on the home screen sets it again.
            IsLocationPopUpLaunched = false;
            var currentFragmentName = GetCurrentFragmentName();
            if (currentFragmentName.Equals(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)))
            {

                // Example: a press at 10000 ms followed by one at 11500 ms gives 10000 + 2000 >
                // 11500, so the activity finishes. A second press at 12500 ms would only show the
                // toast again.
                if (_backPressed + TIME_INTERVAL > Java.Lang.JavaSystem.CurrentTimeMillis())
                {
                    Finish();
                }
                else
                {
                    IsLocationPopUpLaunched = true;
                    Toast.MakeText(this, "Tap back again to exit", ToastLength.Short).Show();
                }
                // Updated on both branches, so each press starts a new 2-second window.
                _backPressed = Java.Lang.JavaSystem.CurrentTimeMillis();
            }
            else if (currentFragmentName.Equals("Privacy Policy"))
            {

                var startMainFragment = new AboutFragment();
                SupportFragmentManager.BeginTransaction()
          .Replace(Resource.Id.content_frame, startMainFragment)
          .AddToBackStack("About").CommitAllowingStateLoss();
                _textview.Text = "About GaldarixPresence";
            }
            else if (currentFragmentName.Equals("Advanced Settings"))
            {
                var startMainFragment = new SettingsFragment();
                SupportFragmentManager.BeginTransaction()
         .Replace(Resource.Id.content_frame, startMainFragment)
         .AddToBackStack("App Settings").CommitAllowingStateLoss();
                _textview.Text = "Settings";
            }
            else if (currentFragmentName.Equals("Elevator Preferences"))
            {
                var startMainFragment = new SettingsFragment();
                SupportFragmentManager.BeginTransaction()
         .Replace(Resource.Id.content_frame, startMainFragment)
         .AddToBackStack("App Settings").CommitAllowingStateLoss();
                _textview.Text = "Settings";
            }
            else if (currentFragmentName.Equals("OccupantDetailsFragmnet"))
            {
                Fragment startMainFragment = new CardHolderDirectoryFragment();
                SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.content_frame, startMainFragment)
                .AddToBackStack("CardHolderDirectoryFragment").CommitAllowingStateLoss();
            }
            else if (currentFragmentName.Equals("CardHolderDirectoryFragment"))
            {
                Fragment directoryFragment = new CardHoldersStatusFragment(false);
                SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.content_frame, directoryFragment)
                .AddToBackStack("CardHoldersStatusFragment").CommitAllowingStateLoss();
            }
            else if (currentFragmentName.Equals("CardHoldersStatusFragment"))
            {
                HandleDirectoryBackPressed();
            }
            else if (currentFragmentName.Equals("App Settings"))
            {
                // IsSupportBackTrack may have already navigated; when it did, this branch stops
                // here.
                if (IsSupportBackTrack(currentFragmentName))
                    return;
                IsLocationPopUpLaunched = false;
                // The save starts before home is pushed, and nothing waits for it.
                _ = SavePreferences(global::Android.App.Application.Context);
                Bundle bundle = new();
                bundle.PutBoolean("isExit", false);
                Fragment m_home = DroidUtilities.GetHomeFragmentInstance();
                m_home.Arguments = bundle;
                SupportFragmentManager.BeginTransaction()
           .Replace(Resource.Id.content_frame, m_home)
                   .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
            }
            else if (currentFragmentName.Equals("Location Services FAQs"))
            {
                if (IsSupportBackTrack(currentFragmentName))
                    return;
                // Read before the home screen is pushed. If the previous screen is one of the
                // listed ones, the location prompt is suppressed; otherwise PersistLocationPopup
                // may show it.
                var previousFragmentName = GetPreviousFragmentName();
                Bundle bundle = new();
                bundle.PutBoolean("isExit", false);
                Fragment m_home = DroidUtilities.GetHomeFragmentInstance();
                m_home.Arguments = bundle;
                EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                SupportFragmentManager.BeginTransaction()
                       .Replace(Resource.Id.content_frame, m_home)
           .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                SetIconToolbar(1);
                if(previousFragmentName.Equals("Remote Unlock") || previousFragmentName.Equals("Contact TORRAVIO") || previousFragmentName.Equals("Contact Galdarix") || previousFragmentName.Equals("Contact Support") || previousFragmentName.Equals("Location Services FAQs"))
                {
                    ApplicationStartup.IsShowLocationPopup = false;
                }
                else
                {
                    PersistLocationPopup();
                }
            }
            else if (currentFragmentName.Equals("Change PIN"))
            {
                // The title set here differs from the one OnClick sets for the same screen.
                var startMainFragment = new EditProfileFragment();
                SupportFragmentManager.BeginTransaction()
          .Replace(Resource.Id.content_frame, startMainFragment)
          .AddToBackStack("EditProfileFragment").CommitAllowingStateLoss();
                _textview.Text = "Profile";
            }
            else
            {
                if (IsSupportBackTrack(currentFragmentName))
                    return;
                Bundle bundle = new();
                bundle.PutBoolean("isExit", false);
                Fragment m_home = DroidUtilities.GetHomeFragmentInstance();
                m_home.Arguments = bundle;
                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.content_frame, m_home)
                .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                var previousFragmentName = GetPreviousFragmentName();
                if (previousFragmentName.Equals("Remote Unlock") || previousFragmentName.Equals("Contact TORRAVIO") || previousFragmentName.Equals("Contact Galdarix") || previousFragmentName.Equals("Contact Support") || previousFragmentName.Equals("Location Services FAQs"))
                {
                    ApplicationStartup.IsShowLocationPopup = false;
                }
                else
                {
                    PersistLocationPopup();
                }
            }
        }

        /// <summary>
        /// Returns true when it has navigated itself. While IsShowLocationPopup is set, the FAQ
        /// screen returns to the screen named by the previous entry. Otherwise a previous "Glimpse"
        /// entry returns to the glimpse screen.
        /// </summary>
        private bool IsSupportBackTrack(string currentFragmentName)
        {
            var previousFragmentName = GetPreviousFragmentName();
            if (ApplicationStartup.IsShowLocationPopup)
            {
                FragmentManager fragmentManager = SupportFragmentManager;
                if (currentFragmentName.Equals("Location Services FAQs"))
                {
                    if (previousFragmentName.Equals("Remote Unlock"))
                    {
                        Fragment startUnlockFragment = new UnlatchDoorFragment();
                        fragmentManager.BeginTransaction()
                      .Replace(Resource.Id.content_frame, startUnlockFragment)
                      .AddToBackStack("Remote Unlock").CommitAllowingStateLoss();
                        _textview.Text = "Remote Unlock";
                        return true;
                    }
                    else if (previousFragmentName.Equals("Contact Galdarix") || previousFragmentName.Equals("Contact TORRAVIO"))
                    {
                        Fragment startLocFragment = new ContactFragment();
                        fragmentManager.BeginTransaction()
               .Replace(Resource.Id.content_frame, startLocFragment)
               .AddToBackStack("Contact Galdarix").CommitAllowingStateLoss();
                        _textview.Text = "Contact Galdarix";
                        return true;
                    }
                    else if (previousFragmentName.Equals("Contact Support"))
                    {
                        Fragment startLocFragment = new ContactFragment();
                        fragmentManager.BeginTransaction()
               .Replace(Resource.Id.content_frame, startLocFragment)
               .AddToBackStack("Contact Support").CommitAllowingStateLoss();
                        _textview.Text = "Contact Support";
                        return true;
                    }
                }
            }
            else if (previousFragmentName.Equals("Glimpse"))
            {
                FragmentManager fragMngr = SupportFragmentManager;
                Fragment newGlimpse = new NewGlimpseFragment();

                fragMngr.BeginTransaction()
                    .Replace(Resource.Id.content_frame, newGlimpse)
                    .AddToBackStack("Glimpse").CommitAllowingStateLoss();

                _textview.Text = "Glimpse";

                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles the toolbar navigation icon. It mirrors most of the back-press mapping, but on
        /// the home screens it can open the emergency flow instead of navigating.
        /// </summary>
        public void OnClick(View v)
        {
            try
            {
                DismissKeyboard();
                var currentFragmentName = GetCurrentFragmentName();
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                // A local copy that hides the field of the same name, so this handler always works
                // from freshly stored emergency details.
                var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.EmergencyDetails, default(EmergencyDetails));
                if (currentFragmentName.Equals("Privacy Policy"))
                {
                    var startMainFragment = new AboutFragment();
                    SupportFragmentManager.BeginTransaction()
                                        .Replace(Resource.Id.content_frame, startMainFragment)
                                        .AddToBackStack("About").CommitAllowingStateLoss();
                }
                else if (currentFragmentName.Equals("Advanced Settings"))
                {
                    var startMainFragment = new SettingsFragment();
                    SupportFragmentManager.BeginTransaction()
                  .Replace(Resource.Id.content_frame, startMainFragment)
                  .AddToBackStack("App Settings").CommitAllowingStateLoss();
                    _textview.Text = "Settings";
                }
                else if (currentFragmentName.Equals("Elevator Preferences"))
                {
                    var startMainFragment = new SettingsFragment();
                    SupportFragmentManager.BeginTransaction()
                  .Replace(Resource.Id.content_frame, startMainFragment)
                  .AddToBackStack("App Settings").CommitAllowingStateLoss();
                    _textview.Text = "Settings";
                }
                else if (currentFragmentName.Equals("OccupantDetailsFragmnet"))
                {
                    Fragment startMainFragment = new CardHolderDirectoryFragment();
                    SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.content_frame, startMainFragment)
                    .AddToBackStack("CardHolderDirectoryFragment").CommitAllowingStateLoss();
                }
                else if (currentFragmentName.Equals("CardHolderDirectoryFragment"))
                {
                    Fragment directoryFragment = new CardHoldersStatusFragment(false);
                    SupportFragmentManager.BeginTransaction()
                   .Replace(Resource.Id.content_frame, directoryFragment)
                   .AddToBackStack("CardHoldersStatusFragment").CommitAllowingStateLoss();
                }
                else if (currentFragmentName.Equals("CardHoldersStatusFragment"))
                {
                    HandleDirectoryBackPressed();
                }
                else if (currentFragmentName.Equals("Change PIN"))
                {
                    var startMainFragment = new EditProfileFragment();
                    SupportFragmentManager.BeginTransaction()
              .Replace(Resource.Id.content_frame, startMainFragment)
              .AddToBackStack("EditProfileFragment").CommitAllowingStateLoss();
                    _textview.Text = "Edit Profile";
                }
                else if (GetCurrentFragmentName().Equals("App Settings"))
                {
                    _ = SavePreferences(global::Android.App.Application.Context);
                    Bundle bundle = new Bundle();
                    bundle.PutBoolean("isExit", false);
                    Fragment m_home = DroidUtilities.GetHomeFragmentInstance();
                    m_home.Arguments = bundle;
                    EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    SupportFragmentManager.BeginTransaction()
               .Replace(Resource.Id.content_frame, m_home)
               .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                    EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                    SetIconToolbar(1);
                }
                else if (currentFragmentName.Equals("Location Services FAQs"))
                {
                    var previousFragmentName = GetPreviousFragmentName();
                    Bundle bundle = new Bundle();
                    bundle.PutBoolean("isExit", false);
                    Fragment m_home = DroidUtilities.GetHomeFragmentInstance();
                    m_home.Arguments = bundle;
                    EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    SupportFragmentManager.BeginTransaction()
               .Replace(Resource.Id.content_frame, m_home)
               .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                    EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                    SetIconToolbar(1);
                    if (previousFragmentName.Equals("Remote Unlock") || previousFragmentName.Equals("Contact TORRAVIO") || previousFragmentName.Equals("Contact Galdarix") || previousFragmentName.Equals("Contact Support") || previousFragmentName.Equals("Location Services FAQs"))
                    {
                        ApplicationStartup.IsShowLocationPopup = false;
                    }
                    else
                    {
                        PersistLocationPopup();
                    }
                }
                else
                {
                    // On any non-home screen, the click goes home. An "Exit" screen with a live
                    // emergency also opens the alert app or the built-in emergency activity first.
                    if (!currentFragmentName.Equals("GaldarixPresence") && !currentFragmentName.Equals("ObvemexPresence"))
                    {
                        Bundle bundle = new Bundle();
                        bundle.PutBoolean("isExit", false);
                        if (emergencyDetails != null &&
                             !string.IsNullOrEmpty(emergencyDetails.EcGuid) &&
                              emergencyDetails.EmergencyStatus == (int)EmergencyStatus.Live && currentFragmentName.Equals("Exit"))
                        {
                            var isAlertRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsGaldarixAlertRegistered, true);
                            var eId = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.EnterpriseId, 0);
                            var GaldarixAlertFlag = Utilities.EvaluateFeatureFlag(SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.SupportedFeatures, new List<Feature>()), FeatureFlagName.KPActiveShooterAlert, eId);
                            // A deep link goes to the alert app only when that app is installed
                            // and the feature flag is on; otherwise ActiveShooterActivity starts.
                            if (DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", this) && GaldarixAlertFlag)
                            {
                                DroidUtilities.DeepLinkingtoGaldarixAlert(this);
                            }
                            else
                            {
                                DroidUtilities.StartActivity(this, typeof(ActiveShooterActivity));
                            }
                        }
                        Fragment m_home = DroidUtilities.GetHomeFragmentInstance();
                        m_home.Arguments = bundle;
                        SupportFragmentManager.BeginTransaction()
                   .Replace(Resource.Id.content_frame, m_home)
                   .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                        EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                        SetIconToolbar(1);
                        var previousFragmentName = GetPreviousFragmentName();
                        if (previousFragmentName.Equals("Remote Unlock") || previousFragmentName.Equals("Contact TORRAVIO") || previousFragmentName.Equals("Contact Galdarix") || previousFragmentName.Equals("Contact Support") || previousFragmentName.Equals("Location Services FAQs"))
                        {
                            ApplicationStartup.IsShowLocationPopup = false;
                        }
                        else
                        {
                            PersistLocationPopup();
                        }
                    }
                    else if (emergencyDetails != null)
                    {
                        if (!string.IsNullOrEmpty(emergencyDetails.EcGuid) &&
                              emergencyDetails.EmergencyStatus == (int)EmergencyStatus.Live && DroidUtilities.ISLIVEUPDATESHOWING)
                        {
                            var eId = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.EnterpriseId, 0);
                            var isAlertRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.IsGaldarixAlertRegistered, true);
                            var GaldarixAlertFlag = Utilities.EvaluateFeatureFlag(SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.SupportedFeatures, new List<Feature>()), FeatureFlagName.KPActiveShooterAlert, eId);
                            if (DroidUtilities.isAlertPackageInstalledOnThisDevice("com.galdarix.galdarixAlert", this) && GaldarixAlertFlag)
                            {
                                DroidUtilities.DeepLinkingtoGaldarixAlert(this);
                            }
                            else
                            {
                                DroidUtilities.StartActivity(this, typeof(ActiveShooterActivity));
                            }
                        }
                        else
                        {
                            SetIconToolbar(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(MainActivity) + "OnClick", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Shows the foreground location prompt when the location popup flag is on, foreground
        /// permission is missing and the stored flags still call for a reminder. Below API 29 a
        /// separate prompt variant is used.
        /// </summary>
        private void PersistLocationPopup()
        {
            if (ApplicationStartup.IsShowLocationPopup && !PermissionHelper.HasForegroundLocationPermission())
            {
                ApplicationStartup.PermissionsSimpleStorage = SimpleStorage.EditGroup("MkMobileStorage")
                  .Get<PermissionsSimpleStorage>("PermissionsSimpleStorage", new PermissionsSimpleStorage());
                // Only the coarse permission's rationale is checked here, unlike OnCreate, which
                // also checks fine location.
                var locationPermissionDontRemind = !ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessCoarseLocation) &&
                                                   ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown;
                if (!locationPermissionDontRemind)
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt < 29)
                    {
                        PermissionHelper.ShowForegroundLocationPopupLessThanQ(this, PermissionRequestCode.RequestBackgroundLocation);
                    }
                    else
                    {
                        PermissionHelper.ShowForegroundLocationPopup(this, PermissionRequestCode.RequestBackgroundLocation);
                    }
                }
            }
        }

        /// <summary>
        /// Loads visit counts for the stored glimpse readers, when online, into GlimpseDataList and
        /// then always pushes the home screen from the finally block.
        /// </summary>
        private async Task FetchGlimpseData()
        {
            try
            {
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    glimpseReaders = SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.GlimpseReaders, new List<GlimpseReader>());
                    // With no stored readers, no request is made and the existing list is kept.
                    if (glimpseReaders.Count != 0)
                    {
                        // Readers without an id are sent as 0. Example: ids [5, null, 9] become
                        // [5, 0, 9].
                        List<int> vObjectIds = glimpseReaders.Select(x => x.vObjectID.HasValue ? x.vObjectID.Value : 0).ToList();
                        DroidUtilities.ShowLoading(this, TimeSpan.FromSeconds(5), null);
                        // The blocking service call runs on a thread-pool task; awaiting it brings
                        // the finally block back after the list has been rebuilt.
                        await Task.Factory.StartNew(() =>
                        {
                            GlimpseRequest glimpseRequest = new()
                            {
                                Duration = 135,
                                vObjectIds = vObjectIds
                            };
                            var response = ServiceHelper.GlimpseData(global::Android.App.Application.Context, glimpseRequest);
                            if (response.IsSuccess)
                            {
                                GlimpseDataList = new();
                                foreach (var data in response.Data.GlimpseDataList)
                                {
                                    GlimpseData glimpseData = new()
                                    {
                                        vObjectId = data.vObjectId,
                                        GlimpseInfoList = new List<GlimpseInfo>()
                                    };
                                    foreach (var info in data.GlimpseInfoList)
                                    {
                                        glimpseData.GlimpseInfoList.Add(new GlimpseInfo
                                        {
                                            EndTime = info.EndTime.ToLocalTime(),
                                            StartTime = info.StartTime.ToLocalTime(),
                                            UserCount = info.UserCount
                                        });
                                    }
                                    GlimpseDataList.Add(glimpseData);
                                }
                            }
                            else
                            {
                                GlimpseDataList = new();
                            }
                        });
                    }
                }
                DroidUtilities.HideCurrentDialog(this);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(DismissKeyboard), ex.Message, LogType.Exception);
            }
            finally
            {
                // Runs on success, failure and exceptions alike, so a launch from a notification
                // always ends on the home screen.
                Bundle bundle = new();
                bundle.PutBoolean("isExit", false);
                Fragment m_home = DroidUtilities.GetHomeFragmentInstance();
                m_home.Arguments = bundle;
                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.content_frame, m_home)
                        .AddToBackStack(EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence)).CommitAllowingStateLoss();
                EnterpriseHelper.Text(_textview, global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence);
                EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
            }
        }

        /// <summary>
        /// Codes 1 to 4 select the enterprise logo, the back arrow, a transparent icon or the
        /// drawer image; any other value changes nothing.
        /// </summary>
        public static void SetIconToolbar(int i)
        {
            try
            {
                switch (i)
                {
                    case 1:
                        EnterpriseHelper.SetNavigationIcon(_toolbar, global::Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                        break;
                    case 2:
                        _toolbar.SetNavigationIcon(EnterpriseHelper.GetBackButtonIcon());
                        break;
                    case 3:
                        _toolbar.SetNavigationIcon(global::Android.Resource.Color.Transparent);
                        break;
                    case 4:
                        _toolbar.SetNavigationIcon(Resource.Drawable.Indent_drawer_img);
                        break;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetIconToolBar", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Looks up the background for the current enterprise in the dark or the light table. A
        /// missing entry leaves res at 0, and the background is then left as it is.
        /// </summary>
        public static void SetLightBg(bool isLightBg)
        {
            try
            {
                var currentEnterprise = EnterpriseHelper.GetCurrentEnterprise(global::Android.App.Application.Context);
                var res = 0;
                if (!isLightBg)
                {
                    EnterpriseHelper.DarkBGDict.TryGetValue((int)currentEnterprise, out res);
                }
                else
                {
                    EnterpriseHelper.LightBGDict.TryGetValue((int)currentEnterprise, out res);
                }
                if (res != 0) { _drawerLayout.SetBackgroundResource(res); }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(SetLightBg), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// When the request with code 3008 returns canceled, HomeFragment.UpdateUiAsPerBtState
        /// refreshes the home screen.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, global::Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 3008 && resultCode == Result.Canceled)
            {
                HomeFragment.UpdateUiAsPerBtState();
            }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
        }

        /// <summary>
        /// Resets the stored IsDestroyCall flag and dismisses the shared permission dialog, so it
        /// does not outlive this activity.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            SimpleStorage.EditGroup("MkMobileStorage").Put("IsDestroyCall", false);
            DroidUtilities.DismissAlertDialog(PermissionHelper.BaseAlertDialog);

        }

        /// <summary>
        /// Saves preferences locally first and marks them as locally saved. The server is called
        /// only if a settings switch or the advanced settings changed and the network and site are
        /// reachable.
        /// </summary>
        public static async Task SavePreferences(Android.Content.Context context)
        {
            try
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                SettingsFragment.LocalSaveAppPreferences();
                SimpleStorage.EditGroup("MkMobileStorage").Put("IsLocalSaveAppPreferences", true);

                // When none of the change flags is set, the local save is the only work done, and
                // the locally-saved flag stays true.
                if (!SettingsFragment.IsSoundSwitch && !SettingsFragment.IsVibrateSwitch && !SettingsFragment.IsMrgNotificationSwitch && !SettingsFragment.IsDoorAdjustBarchange && !AdvanceSettingsFragment.IsDirty)
                {
                    return;
                }
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    return;
                }
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    return;
                }

                var userPrefernces = new List<UserPreferences>();
                // Turns each stored AppPreferences entry into a UserPreferences pair of id and
                // value for the request.
                foreach (var pre in SimpleStorage.EditGroup("MkMobileStorage").Get(Constants.UserPreferences, new List<AppPreferences>()))
                {
                    UserPreferences userPreference = new()
                    {
                        ID = pre.Id,
                        Value = pre.Value
                    };
                    userPrefernces.Add(userPreference);
                } await Task.Factory.StartNew(() =>
                {
                    // The blocking save runs on a thread-pool task; a null response ends it
                    // without clearing the locally-saved flag.
                    ServiceResponse<string> response = new();
                    response = ServiceHelper.SaveUserPreferences(global::Android.App.Application.Context, new SetPreferencesRequest()
                    { UserPreferences = userPrefernces });

                    if (response == null)
                    {
                        return;
                    }

                    // A suspended or deactivated account gets an alert on the UI thread through
                    // the static _context, unless SettingsFragment has already shown one; the
                    // service message is used when it is not empty.
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        if (!SettingsFragment.isPopupShown)
                            _context.RunOnUiThread(() =>
                                 DroidUtilities.ShowAlertBox(_context, Helper.EnterpriseHelper.GetTextForCurrentEnterprise(global::Android.App.Application.Context, Resource.String.App_Title_GaldarixPresence), !string.IsNullOrEmpty(response.Message) ? response.Message
                                            : "Your account is no longer active, please contact your authorizer for more information.")
                                );

                        return;
                    }
                    else if (response != null && response.IsSuccess)
                    {
                        // The locally-saved flag is cleared only after the server accepts the
                        // save, so it stays set after any failed upload.
                        SimpleStorage.EditGroup("MkMobileStorage").Put("IsLocalSaveAppPreferences", false);
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SavePrefernces", ex.Message, LogType.Exception);
            }
        }

        private void ShowNotificationCount()
        {
            SimpleStorage.SetContext(this);

            var prefList = SimpleStorage.EditGroup("MkMobileStorage").Get("NotificationList", new List<NotificationData>());

            int unReadNotificationCount = prefList.Where(x => !x.IsRead).Count();
        }

        /// <summary>
        /// Gone removes the footer from the layout, so the content can take up its space, unlike
        /// Invisible.
        /// </summary>
        public static void Footervisibility(bool isVisible)
        {
            if (isVisible)
            {
                _rLayoutFooter.Visibility = ViewStates.Visible;
            }
            else
            {
                _rLayoutFooter.Visibility = ViewStates.Gone;
            }
        }
        public static void Toolbarcolor(bool islight)
        {
            try
            {
                if (islight)
                {
                    _toolbar.SetBackgroundResource(Resource.Color.ToolBarlighttheme);
                }
                else
                {
                    _toolbar.SetBackgroundResource(Resource.Color.ToolBarDarktheme);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(Toolbarcolor), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Highlights one footer button. Case 1 sets background resources, while cases 2 to 4 set
        /// image resources; cases 3 and 4 show every button in its normal state.
        /// </summary>
        public static void HomeOrServiceSelcetion(int select)
        {
            switch (select)
            {
                case 1:
                    _imgHome.SetBackgroundResource(Resource.Drawable.home_select);
                    _imgGlimpse.SetBackgroundResource(Resource.Drawable.ic_glimpse_normal);
                    _imgMyGaldarix.SetBackgroundResource(Resource.Drawable.ic_mykastle);
                    break;
                case 2:
                    _imgHome.SetImageResource(Resource.Drawable.home_normal);
                    _imgGlimpse.SetImageResource(Resource.Drawable.ic_glimpse_button_selected);
                    _imgMyGaldarix.SetImageResource(Resource.Drawable.ic_mykastle);
                    break;
                case 3:
                    _imgHome.SetImageResource(Resource.Drawable.home_normal);
                    _imgGlimpse.SetImageResource(Resource.Drawable.ic_glimpse_normal);
                    _imgMyGaldarix.SetImageResource(Resource.Drawable.ic_mykastle);
                    break;
                case 4:
                    _imgHome.SetImageResource(Resource.Drawable.home_normal);
                    _imgGlimpse.SetImageResource(Resource.Drawable.ic_glimpse_normal);
                    _imgMyGaldarix.SetImageResource(Resource.Drawable.ic_mykastle);
                    break;
            }
        }

        /// <summary>
        /// Builds the update prompt from a custom layout. Yes opens the store page for this
        /// package, and No only dismisses the dialog.
        /// </summary>
        private void UpdateLatestVersion(Context context, string message)
        {
            try
            {
                AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);

                View dialogView = LayoutInflater.FromContext(this).Inflate(Resource.Layout.newUpdateVersion, null);
                dialogBuilder.SetView(dialogView);

                TextView tvTitle = dialogView.FindViewById<TextView>(Resource.Id.tvTitle);
                TextView tvMessage = dialogView.FindViewById<TextView>(Resource.Id.tvMessage);
                Button btnYes = dialogView.FindViewById<Button>(Resource.Id.btnPositive);
                Button btnNo = dialogView.FindViewById<Button>(Resource.Id.btnNegative);

                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, tvTitle);
                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, tvMessage);
                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, btnYes);
                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, btnNo);

                var alertDialog = dialogBuilder.Create();

                btnYes.Text = "Yes";
                btnNo.Text = "No";

                btnYes.Click += delegate
                {
                    var appPackage = PackageName;
                    var intent = new Intent(Intent.ActionView);
                    // The market URI is built from this app's own package name. If no installed
                    // app can open it, StartActivity throws ActivityNotFoundException, which is
                    // logged.
                    intent.SetData(Android.Net.Uri.Parse("market://details?id=" + appPackage));
                    try
                    {
                        this.StartActivity(intent);
                    }
                    catch (ActivityNotFoundException ex)
                    {
                        DroidUtilities.LogAnalytics(nameof(UpdateLatestVersion), ex.Message, LogType.Exception);
                    }
                };

                btnNo.Click += delegate
                {
                    DroidUtilities.DismissAlertDialog(alertDialog);
                };

                tvTitle.Text = EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.App_Title_GaldarixPresence);
                tvMessage.Text = message;

                alertDialog.Show();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(UpdateLatestVersion), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Stores the support contact details when online. The email is saved only when it is not
        /// empty, the phone is always written on success, and the phone is set to an empty string
        /// on failure or exception.
        /// </summary>
        public static async Task GetContactDetails()
        {
            try
            {
                if (ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    if (await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        await Task.Factory.StartNew(() =>
                        {
                            var response = ServiceHelper.ContactDetails(global::Android.App.Application.Context);
                            if (response.IsSuccess)
                            {
                                if (!string.IsNullOrEmpty(response.Data.EmailId))
                                {
                                    SimpleStorage.SetContext(global::Android.App.Application.Context);
                                    SimpleStorage.EditGroup("MkMobileStorage").Put(Constants.ContactEmailId, response.Data.EmailId);
                                }
                                SimpleStorage.SetContext(global::Android.App.Application.Context);
                                SimpleStorage.EditGroup("MkMobileStorage").Put(Constants.ContactPhone, response.Data.MobileNumber);
                            }
                            else
                            {
                                SimpleStorage.SetContext(global::Android.App.Application.Context);
                                SimpleStorage.EditGroup("MkMobileStorage").Put(Constants.ContactPhone, string.Empty);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                SimpleStorage.EditGroup("MkMobileStorage").Put(Constants.ContactPhone, string.Empty);
                DroidUtilities.LogAnalytics(nameof(GetContactDetails), ex.Message, LogType.Exception);

            }
        }

        /// <summary>
        /// Hides the keyboard 500 ms later on the main looper, presumably so it runs after the view
        /// changes that triggered it.
        /// </summary>
        private void DismissKeyboard()
        {
            try
            {
                var handler = new Android.OS.Handler(Looper.MainLooper);
                handler.PostDelayed(new Java.Lang.Runnable(() =>
                {
                    try
                    {
                        var view = CurrentFocus;
                        if (view == null)
                        {
                            // With nothing focused, a throwaway view is used, which keeps the hide
                            // step below running. The hide itself uses the window's decor token,
                            // not this view.
                            view = new View(this);
                        }
                        if (view != null)
                        {
                            InputMethodManager inputMethodManager = InputMethodManager.FromContext(Application.ApplicationContext);
                            view.ClearFocus();
                            inputMethodManager.HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
                        }
                    }
                    catch (Exception ex)
                    {
                        var msg = ex.Message;
                        DroidUtilities.LogAnalytics(nameof(DismissKeyboard), ex.Message, LogType.Exception);
                    }
                }), 500);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                DroidUtilities.LogAnalytics(nameof(DismissKeyboard), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Drawer toggle that slides the content along with the drawer and rebuilds the options
        /// menu when the drawer opens or closes.
        /// </summary>
        private class MyActionBarDrawerToggle : ActionBarDrawerToggle
        {
            private readonly MainActivity _owner;

            public MyActionBarDrawerToggle(MainActivity activity, DrawerLayout layout, Toolbar imgRes, int openRes, int closeRes) :
                base(activity, layout, imgRes, openRes, closeRes)
            {
                _owner = activity;
            }

            public override void OnDrawerClosed(View drawerView)
            {
                base.OnDrawerClosed(drawerView);
                // Causes OnCreateOptionsMenu to run again, so the menu matches the current
                // emergency state and top screen.
                _owner.InvalidateOptionsMenu();
            }

            public override void OnDrawerOpened(View drawerView)
            {
                base.OnDrawerOpened(drawerView);
                DismissKeyboard();
                if (MainActivity._drawerLayout != null)
                {
                    MainActivity._drawerLayout.SetScrimColor(Resource.Color.splashScreenColor);
                }
                _owner.InvalidateOptionsMenu();
            }

            /// <summary>
            /// Moves the content, toolbar and footer left by the drawer width times the slide
            /// offset. Example: a width of 300 px at offset 0.5 gives a shift of -150 px.
            /// </summary>
            public override void OnDrawerSlide(View drawerView, float slideOffset)
            {
                var moveFactor = (MainActivity._drawerList.Width * slideOffset);
                if ((int)Android.OS.Build.VERSION.SdkInt >= 11)
                {
                    _frameLayout.TranslationX = (-moveFactor);
                    _toolbar.TranslationX = (-moveFactor);
                    _rLayoutFooter.TranslationX = (-moveFactor);
                }
                else
                {

                    // The fallback path uses a zero-length animation from the last offset that
                    // keeps its end state (FillAfter). Unlike the path above, it moves by
                    // +moveFactor.
                    TranslateAnimation translateAnimation = new TranslateAnimation(MainActivity._lastTranslate, moveFactor, 0, 0)
                    {
                        Duration = 0,
                        FillAfter = true
                    };
                    MainActivity._frameLayout.StartAnimation(translateAnimation);
                    MainActivity._toolbar.StartAnimation(translateAnimation);
                    MainActivity._rLayoutFooter.StartAnimation(translateAnimation);
                    _lastTranslate = moveFactor;
                }
            }

            /// <summary>
            /// Unlike the activity's version, this one hides the keyboard at once and only when a
            /// view has focus.
            /// </summary>
            private void DismissKeyboard()
            {
                try
                {
                    var view = (_owner).CurrentFocus;
                    if (view != null)
                    {
                        InputMethodManager inputMethodManager = InputMethodManager.FromContext(_owner.Application.ApplicationContext);
                        view.ClearFocus();
                        inputMethodManager.HideSoftInputFromWindow(_owner.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
                catch (Exception ex)
                {
                    var msg = ex.Message;
                    DroidUtilities.LogAnalytics(nameof(DismissKeyboard), ex.Message, LogType.Exception);
                }
            }
        }

        /// <summary>
        /// Receives messages sent with a "Message" extra and refreshes the unread badge and the
        /// open notification list from storage.
        /// </summary>
        public class PushNotificationReciever : BroadcastReceiver
        {
            private Handler mHandler;
            public override void OnReceive(Context context, Intent intent)
            {
                if (!string.IsNullOrEmpty(intent.GetStringExtra("Message")))
                {
                    mHandler = new Handler();
                    // The storage read and view updates run as a posted message on the handler's
                    // looper instead of inside the receive call.
                    mHandler.Post(new Java.Lang.Runnable(() =>
                    {
                        try
                        {
                            SimpleStorage.SetContext(global::Android.App.Application.Context);
                            var prefList = SimpleStorage.EditGroup("MkMobileStorage").Get("NotificationList", new List<NotificationData>());

                            int unReadNotificationCount = prefList.Where(x => !x.IsRead).Count();

                            // Nothing changes unless at least one stored notification is unread.
                            if (unReadNotificationCount > 0)
                            {
                                // The static views of the fragments are null-checked because those
                                // screens may not exist when the broadcast arrives.
                                if (GaldarixServicesFragment._btnAboveNotificationUnreadCount != null)
                                {
                                    GaldarixServicesFragment._btnAboveNotificationUnreadCount.Text = (unReadNotificationCount).ToString();
                                    GaldarixServicesFragment._btnAboveNotificationUnreadCount.Visibility = ViewStates.Visible;
                                }
                                if (NotificationFragment._adapter != null && NotificationFragment.IsNotificationList)
                                {
                                    NotificationFragment._adapter.UpdateNotificationList(prefList);
                                    NotificationFragment._adapter.NotifyDataSetChanged();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("Onrecieve", ex.Message, LogType.Exception);
                        }
                    }));
                }
            }
        }

    }
}
