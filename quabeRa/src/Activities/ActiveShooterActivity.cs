/*
 * Hosts a tabbed screen whose tabs swap fragments inside one container, the mContent frame, by
 * hiding and showing them instead of replacing them. OnCreate reads the stored IsIC flag, which
 * picks the set of tabs that is visible and the set of fragments that is added. On first creation
 * the fragments are added in one transaction; after a recreate the restored fragments are found
 * again by tag. Tab clicks go through OnClick to a Show method that restyles the tabs, sets the
 * toolbar title, icon and footer, and then calls ShowFragment, which hides mcurrentFragment, shows
 * the target and pushes the switch on the back stack. Back presses and toolbar navigation clicks
 * first close sub-panels tracked by public static flags, which are read and cleared here.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using PerpetualEngine.Storage;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Widget;
using Android.Util;
using quabeRa.Base;
using quabeRa.Model;
using quabeRa.Helper;
using quabeRa.Fragments;
using alraVo.Common;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.Activities
{
    /// <summary>
    /// The activity handles orientation, screen size and keyboard changes itself, so those changes
    /// do not recreate it and do not rerun OnCreate. It is locked to portrait, AdjustResize shrinks
    /// the layout when the soft keyboard opens, and Exported = false keeps other apps from starting
    /// it.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden, MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Exported = false)]
    public class ActiveShooterActivity : BaseActionBarActivity, View.IOnClickListener
    {
        /// <summary>
        /// Static so that the static SetToolbarIcon can reach it. It holds the toolbar from the
        /// most recent OnCreate and is null until OnCreate has run.
        /// </summary>
        static AndroidX.AppCompat.Widget.Toolbar _toolbar;
        public TextView _textviewAs { get; set; }
        static FrameLayout _frameLayout;
        /// <summary>
        /// The send-message footer that the static SetFooter shows (1) or hides (2).
        /// </summary>
        static LinearLayout _lLayoutSendMessage;
        /// <summary>
        /// The root layout that SetLightBg themes. SetLightBg skips the call while this is still
        /// null.
        /// </summary>
        static RelativeLayout _rLayoutParent;
        public Button tabLiveUpdates;
        public Button tabImpDocument;
        public Button tabTools;
        public Button tabOccuantStatus;
        public TextView tabSafetyStatus;
        public ImageView safeImageStatus { get; set; }
        public RelativeLayout rlSafetyStatus;
        /// <summary>
        /// Set to true in OnStop. Nothing in this class sets it back to false.
        /// </summary>
        public static bool IsAppBackground { get; set; }
        /// <summary>
        /// These per-instance fragment references are filled in OnCreate, either with new instances
        /// or with the restored fragments found by tag.
        /// </summary>
        OccupantStatusFragment occupantStatusFragment;
        SafetyStatusFragment safetyStatusfragment;
        ImpDocumentFragment impDocumentFragment;
        ToolsFragment toolsFragment;
        /// <summary>
        /// The static flags below record which sub-panel is open. OnBackPressed and the navigation
        /// branch of OnClick test them in a fixed order to decide what a back step closes.
        /// </summary>
        public static bool IsOccupantlList { get; set; }
        public static bool IsOccupantDetailList { get; set; }
        public static bool IsShareSafetyStatus { get; set; }
        public static bool IsEmergencyResolution { get; set; }
        public static bool IsBuildingLockScreen { get; set; }
        public static bool IsBuildingRestore { get; set; }
        public static bool IsImportantDocuments { get; set; }
        /// <summary>
        /// True from OnResume until OnStop or OnDestroy.
        /// </summary>
        public static bool IsActiveShoorterActivityShow { get; set; }
        public static bool IsEmergencyResolved { get; set; }
        /// <summary>
        /// AddHideFragments and the restore path assign liveUpdateFragment and LiveUpdateFrag to
        /// the same LiveUpdatesFragment object.
        /// </summary>
        public static AndroidX.Fragment.App.Fragment liveUpdateFragment { get; set; }
        public static AndroidX.Fragment.App.Fragment captureImageFragment { get; set; }
        /// <summary>
        /// The fragment currently shown in mContent. ShowFragment hides it before it shows the next
        /// one, so a stale value leaves two fragments visible.
        /// </summary>
        public static AndroidX.Fragment.App.Fragment mcurrentFragment { get; set; }
        public static RelativeLayout relativeImageView { get; set; }
        /// <summary>
        /// The full-screen image popup layer. It starts Invisible, and a back press while it is
        /// shown hides it again and shows MainLayout.
        /// </summary>
        public static RelativeLayout ImageViewMainLayout { get; set; }
        public static RelativeLayout MainLayout { get; set; }
        public static ImageView ImagePopView { get; set; }
        public TextView toolbarCall911 { get; set; }

        /// <summary>
        /// True while the user-details view inside live updates is open. A back press or a
        /// navigation click restores the live-updates layouts and clears it.
        /// </summary>
        public static bool IsUserDetailsClicked { get; set; }
        public static LiveUpdatesFragment LiveUpdateFrag { get; set; }

        /// <summary>
        /// Log tag used by the Log.Debug calls in this class.
        /// </summary>
        private const string activeShooterActivity = "ActiveShooterActivity";
        /// <summary>
        /// The whole setup runs inside one try. If a step throws, the steps after it are skipped,
        /// Initialize among them, so the tab buttons would then have no click listener.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.active_shooter);
                MainActivity.SetLightBg(true);
                _toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

                SetSupportActionBar(_toolbar);
                // A null title stops the action bar from drawing its own title. The screen title
                // is shown in _textviewAs inside the toolbar instead.
                SupportActionBar.Title = null;
                // Navigation icon taps reach OnClick with a view that matches no tab, so they take
                // the else branch that unwinds sub-panels.
                _toolbar.SetNavigationOnClickListener(this);

                EnterpriseHelper.SetNavigationIcon(_toolbar, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                MainLayout = FindViewById<RelativeLayout>(Resource.Id.mainLayout);
                _rLayoutParent = FindViewById<RelativeLayout>(Resource.Id.rLayoutParent);
                _lLayoutSendMessage = FindViewById<LinearLayout>(Resource.Id.lLayoutSendMessage);
                tabLiveUpdates = FindViewById<Button>(Resource.Id.buttonliveupdate);
                tabImpDocument = FindViewById<Button>(Resource.Id.buttonImpDocument);
                tabOccuantStatus = FindViewById<Button>(Resource.Id.buttonOccuantStatus);
                tabSafetyStatus = FindViewById<TextView>(Resource.Id.buttonSafetyStatus);
                rlSafetyStatus = FindViewById<RelativeLayout>(Resource.Id.rlSafetyStatus);
                safeImageStatus = FindViewById<ImageView>(Resource.Id.safeimage);
                tabTools = FindViewById<Button>(Resource.Id.buttonTools);
                _textviewAs = _toolbar.FindViewById<TextView>(Resource.Id.textView_as);

                _frameLayout = FindViewById<FrameLayout>(Resource.Id.mContent);
                ImageViewMainLayout = FindViewById<RelativeLayout>(Resource.Id.rlImage);
                ImagePopView = FindViewById<ImageView>(Resource.Id.ImagePopView);
                // Invisible keeps the popup's layout space while hiding it. OnBackPressed tests
                // IsShown on this layout to decide whether to close it first.
                ImageViewMainLayout.Visibility = ViewStates.Invisible;

                toolbarCall911 = FindViewById<TextView>(Resource.Id.toolbarCall911);
                // In drill mode the call button is disabled and its text is cleared. When drill
                // mode is off, the label reads "Call " followed by DroidUtilities.EmergencyNumber.
                toolbarCall911.Enabled = !quabeRa.Helper.DroidUtilities.CheckForDrillMode();
                toolbarCall911.Text = toolbarCall911.Enabled ? "Call " + quabeRa.Helper.DroidUtilities.EmergencyNumber : string.Empty;
                toolbarCall911.Click += ToolbarCall911_Click;

                // The flag is static and can keep a value from an earlier instance of this
                // activity, so a new screen starts outside the occupant detail view.
                IsOccupantDetailList = false;

                // SimpleStorage needs a context before EditGroup can read values.
                SimpleStorage.SetContext(this);
                ApplicationStartup.IsShowPopUp = false;

                // Reads IsIC from the "MkMobileStorage" group and defaults to false when the key
                // was never stored. The value chooses the tab set, the fragments that are added
                // and several back-press branches.
                bool isIC = SimpleStorage.EditGroup("MkMobileStorage")
                                             .Get("IsIC", false);
                // Only the exact string "1" opens the screen on the status view. A missing extra
                // gives null, and that value, like any other, keeps the screen on live updates.
                var IsToSafetyStatus = Intent.GetStringExtra("IsTransferToSafetyStatus");

                // Tab visibility is set before the fragments load, so the tabs already match the
                // role when LoadDesiredFragment restyles them.
                ShowHideTabsAsPerRole(isIC);

                // A non-null bundle means the system recreated the activity. The fragment manager
                // has then restored the fragments already, and adding them again would put
                // duplicates in mContent.
                if (savedInstanceState == null)
                {
                    AddHideFragments(IsToSafetyStatus, isIC);
                }
                else
                {
                    // On this path no fragment is created: the fields take the fragments the
                    // manager restored, by the tags AddHideFragments gave them.
                    liveUpdateFragment = SupportFragmentManager.FindFragmentByTag("LiveUpdatesFragment");
                    // A tag lookup returns null when that fragment was not added for this role.
                    // For example, with IsIC false OccupantStatusFragment and ToolsFragment were
                    // never added, so their fields stay null here.
                    LiveUpdateFrag = liveUpdateFragment as LiveUpdatesFragment;
                    captureImageFragment = SupportFragmentManager.FindFragmentByTag("CapturedImageFragment");
                    occupantStatusFragment = SupportFragmentManager.FindFragmentByTag("OccupantStatusFragment") as OccupantStatusFragment;
                    toolsFragment = SupportFragmentManager.FindFragmentByTag("ToolsFragment") as ToolsFragment;
                    impDocumentFragment = SupportFragmentManager.FindFragmentByTag("ImpDocumentFragment") as ImpDocumentFragment;
                    safetyStatusfragment = SupportFragmentManager.FindFragmentByTag("SafetyStatusFragment") as SafetyStatusFragment;
                    // No transaction is pending on this path, so the initial tab styling and the
                    // optional switch to the status view run at once.
                    LoadDesiredFragment(IsToSafetyStatus, isIC);
                }
                // Listeners are attached only after every tab view has been found above.
                Initialize();
            }
            catch (Exception ex)
            {
                // Failures in setup are sent to analytics under the "ActiverShooterOnCreate" key.
                DroidUtilities.LogAnalytics("ActiverShooterOnCreate", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Creates all six fragments for either role but adds only the fragments that role uses.
        /// Capture image and live updates are added for both roles, occupant status and tools only
        /// when isIC is true, and important documents and safety status only when it is false. The
        /// fragments that are not added remain as unattached objects in their fields.
        /// </summary>
        void AddHideFragments(string isTransferToSafetyStatus, bool isIC)
        {
            LiveUpdatesFragment luf = new LiveUpdatesFragment();
            LiveUpdateFrag = luf;
            liveUpdateFragment = luf;
            occupantStatusFragment = new OccupantStatusFragment();
            impDocumentFragment = new ImpDocumentFragment();
            toolsFragment = new ToolsFragment();
            safetyStatusfragment = new SafetyStatusFragment();
            captureImageFragment = new CapturedImageFragment();
            // The flag is set before the commit. OnBackPressed can then treat an IsIC screen
            // opened on the status view as a shared-status state.
            if (isTransferToSafetyStatus == "1")
            {
                IsShareSafetyStatus = true;
            }

            // A single transaction that is not added to the back stack, so a back press cannot
            // undo the initial setup.
            using (AndroidX.Fragment.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction())
            {
                transaction.Add(Resource.Id.mContent, captureImageFragment, "CapturedImageFragment");
                transaction.Hide(captureImageFragment);

                // Live updates is the only fragment added without Hide, so it is the one visible
                // when the transaction commits.
                transaction.Add(Resource.Id.mContent, liveUpdateFragment, "LiveUpdatesFragment");

                if (isIC)
                {
                    transaction.Add(Resource.Id.mContent, occupantStatusFragment, "OccupantStatusFragment");
                    transaction.Hide(occupantStatusFragment);

                    transaction.Add(Resource.Id.mContent, toolsFragment, "ToolsFragment");
                    transaction.Hide(toolsFragment);
                }

                if (!isIC)
                {
                    transaction.Add(Resource.Id.mContent, impDocumentFragment, "ImpDocumentFragment");
                    transaction.Hide(impDocumentFragment);

                    transaction.Add(Resource.Id.mContent, safetyStatusfragment, "SafetyStatusFragment");
                    transaction.Hide(safetyStatusfragment);
                }

                // Commit the transactions.
                transaction.RunOnCommit(new Java.Lang.Runnable(() => { LoadDesiredFragment(isTransferToSafetyStatus, isIC); }));
                // CommitAllowingStateLoss commits even if the activity state was already saved. In
                // that case the adds are not kept in the saved state.
                transaction.CommitAllowingStateLoss();
            }
        }

        /// <summary>
        /// When IsIC is true, the visible tabs are live updates, occupant status and tools.
        /// Otherwise they are live updates, important documents and safety status with its
        /// rlSafetyStatus container. Live updates receives the highlight background in both cases.
        /// </summary>
        void ShowHideTabsAsPerRole(bool IsIC)
        {
            if (IsIC)
            {
                tabOccuantStatus.Visibility = ViewStates.Visible;
                tabTools.Visibility = ViewStates.Visible;
                tabImpDocument.Visibility = ViewStates.Gone;
                tabSafetyStatus.Visibility = ViewStates.Gone;
                rlSafetyStatus.Visibility = ViewStates.Gone;

                tabLiveUpdates.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
                tabOccuantStatus.SetBackgroundResource(0);
                tabTools.SetBackgroundResource(0);
            }
            else
            {
                tabOccuantStatus.Visibility = ViewStates.Gone;
                tabTools.Visibility = ViewStates.Gone;
                tabImpDocument.Visibility = ViewStates.Visible;
                tabSafetyStatus.Visibility = ViewStates.Visible;
                rlSafetyStatus.Visibility = ViewStates.Visible;

                tabImpDocument.SetBackgroundResource(0);
                tabLiveUpdates.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
            }
        }

        /// <summary>
        /// Restyles the tabs to the live-updates selection. When isTransferToSafetyStatus is "1",
        /// it then switches to the role's status view: occupant status in its safety-status mode
        /// for IsIC, safety status otherwise. On first launch it runs after the initial transaction
        /// commits; after a restore it runs directly from OnCreate.
        /// </summary>
        void LoadDesiredFragment(string isTransferToSafetyStatus, bool isIC)
        {
            // Live updates is taken as the current fragment because it is the one the initial
            // transaction leaves visible.
            mcurrentFragment = liveUpdateFragment;

            if (mcurrentFragment is LiveUpdatesFragment)
            {
                // In drill mode the title reads "DRILL in Progress"; otherwise it uses the
                // Live_Updates string resource.
                _textviewAs.Text = DroidUtilities.CheckForDrillMode() ? "DRILL in Progress" : GetString(Resource.String.Live_Updates);
            }

            rlSafetyStatus.SetBackgroundResource(0);

            tabLiveUpdates.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
            tabLiveUpdates.SetTextColor(Color.ParseColor("#D72329"));

            // The other tabs get the unselected text colour, including tabs that are Gone for this
            // role.
            tabOccuantStatus.SetTextColor(Color.ParseColor("#B81D1D1D"));
            tabTools.SetTextColor(Color.ParseColor("#B81D1D1D"));
            tabSafetyStatus.SetTextColor(Color.ParseColor("#B81D1D1D"));
            tabImpDocument.SetTextColor(Color.ParseColor("#B81D1D1D"));

            rlSafetyStatus.SetBackgroundResource(0);
            rlSafetyStatus.SetBackgroundResource(0);
            tabSafetyStatus.SetBackgroundResource(0);
            tabImpDocument.SetBackgroundResource(0);
            tabOccuantStatus.SetBackgroundResource(0);
            tabTools.SetBackgroundResource(0);
            tabOccuantStatus.SetBackgroundResource(0);

            if (isTransferToSafetyStatus == "1")
            {

                // This switch is not added to the back stack. A back press from this state relies
                // on the flag branches in OnBackPressed, or on base handling with an empty stack,
                // which closes the activity.
                AndroidX.Fragment.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                transaction.Hide(mcurrentFragment);

                // For IsIC the occupant status fragment is shown, and its inner safety-status
                // layout is switched on in the posted block below.
                if (isIC)
                {
                    mcurrentFragment = occupantStatusFragment;
                    transaction.Show(occupantStatusFragment);
                }
                if (!isIC)
                {
                    mcurrentFragment = safetyStatusfragment;
                    _textviewAs.Text = "Safety Status";

                    tabLiveUpdates.Alpha = 0.5f;
                    rlSafetyStatus.Alpha = 0.9f;
                    rlSafetyStatus.SetBackgroundColor(Color.ParseColor("#FBE8E9"));

                    tabLiveUpdates.SetBackgroundResource(0);
                    transaction.Show(safetyStatusfragment);
                    // Hides the send-message footer while the safety status view is shown.
                    SetFooter(2);
                }
                transaction.CommitAllowingStateLoss();

                // This block changes OccupantStatusFragment's static layouts rLayoutOccupantStatus
                // and rLayoutSafetyStatus so that the occupant tab shows its safety-status part.
                // It then styles the occupant tab as selected.
                if (isIC)
                {
                    RunOnUiThread(() =>
                    {
                        SetToolbarIcon(2);
                        _textviewAs.Text = "Safety Status";
                        quabeRa.Fragments.OccupantStatusFragment.rLayoutOccupantStatus.Visibility = ViewStates.Gone;
                        quabeRa.Fragments.OccupantStatusFragment.rLayoutSafetyStatus.Visibility = ViewStates.Visible;
                        SetFooter(2);
                        tabOccuantStatus.Alpha = 0.9f;
                        tabLiveUpdates.Alpha = 0.5f;
                        tabTools.Alpha = 0.5f;

                        tabOccuantStatus.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
                        tabLiveUpdates.SetBackgroundResource(0);
                        tabTools.SetBackgroundResource(0);

                        // Set again here, so the next back press or navigation click returns from
                        // the status view to the occupant list.
                        IsShareSafetyStatus = true;
                    });
                }
            }


        }

        /// <summary>
        /// Opens the dialer with DroidUtilities.EmergencyNumber. The button is disabled in drill
        /// mode, so this handler only runs outside it.
        /// </summary>
        void ToolbarCall911_Click(object sender, EventArgs e)
        {
            DroidUtilities.OpenPhoneDialer(this, DroidUtilities.EmergencyNumber, this);
        }

        /// <summary>
        /// Fonts are applied again on each resume, together with setting the visibility flag.
        /// </summary>
        protected override void OnResume()
        {
            IsActiveShoorterActivityShow = true;
            SetViewTypeFace();
            base.OnResume();
        }

        /// <summary>
        /// Clears the visibility flag and marks the app as in the background.
        /// </summary>
        protected override void OnStop()
        {
            IsActiveShoorterActivityShow = false;
            base.OnStop();
            IsAppBackground = true;
        }

        protected override void OnDestroy()
        {
            IsActiveShoorterActivityShow = false;
            base.OnDestroy();
        }

        /// <summary>
        /// The static icon switch: 1 sets the enterprise logo, the same icon OnCreate sets; 2 sets
        /// the gray back arrow; 3 passes the transparent colour resource. Any other value only
        /// writes a debug log. It acts on the toolbar from the latest OnCreate.
        /// </summary>
        public static void SetToolbarIcon(int i)
        {

            switch (i)
            {
                case 1:
                    EnterpriseHelper.SetNavigationIcon(_toolbar, Android.App.Application.Context, EnterpriseHelper.LogoHeaderDict);
                    break;
                case 2:
                    _toolbar.SetNavigationIcon(Resource.Drawable.icon_back_gray);
                    break;
                case 3:
                    _toolbar.SetNavigationIcon(Android.Resource.Color.Transparent);
                    break;
                default:
                    Log.Debug("Information :", "Invalid option");
                    break;
            }
        }

        /// <summary>
        /// 1 shows the send-message footer, 2 hides it, and any other value only writes a debug
        /// log.
        /// </summary>
        public static void SetFooter(int i)
        {
            switch (i)
            {
                case 1:
                    _lLayoutSendMessage.Visibility = ViewStates.Visible;
                    break;
                case 2:
                    _lLayoutSendMessage.Visibility = ViewStates.Gone;
                    break;
                default:
                    Log.Debug("Information :", "Invali option");
                    break;
            }
        }

        /// <summary>
        /// Chooses the light or the dark background dictionary for the root layout. It does nothing
        /// before OnCreate has found that layout, and it logs an exception instead of throwing it.
        /// </summary>
        public static void SetLightBg(bool isLightBg)
        {
            try
            {
                if (_rLayoutParent != null)
                {
                    EnterpriseHelper.SetBackgroundResource(_rLayoutParent, Android.App.Application.Context, isLightBg ? EnterpriseHelper.LightBGDict : EnterpriseHelper.DarkBGDict);
                }
            }
            catch (Exception ex)
            {
                Log.Debug(activeShooterActivity, "Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// The branches are ordered: image popup, then occupant detail, then occupant list or
        /// shared status, then tool sub-panels, then user details. Only when none of them is open
        /// does the base back handling pop the last tab switch, or close the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            // The role is read from storage again on each press instead of being kept in a field.
            SimpleStorage.SetContext(this);

            bool isIC = SimpleStorage.EditGroup("MkMobileStorage")
                                             .Get("IsIC", false);

            // IsShown is true only when the popup and all of its ancestors are visible.
            if (ImageViewMainLayout.IsShown)
            {
                ImageViewMainLayout.Visibility = ViewStates.Invisible;
                MainLayout.Visibility = ViewStates.Visible;
            }
            else if (occupantStatusFragment == null)
            {
                occupantStatusFragment = new OccupantStatusFragment();
                base.OnBackPressed();
            }
            else if (IsOccupantDetailList)
            {
                // Moves from an occupant's detail view back to the occupant list and updates the
                // flags to match.
                occupantStatusFragment.SetVisibiltyOccupantDetails();
                IsOccupantlList = true;
                IsOccupantDetailList = false;
            }
            else if ((IsShareSafetyStatus && isIC == true) || IsOccupantlList)
            {
                RunOnUiThread(() =>
                {
                    _textviewAs.Text = "Occupant Status";

                    IsOccupantlList = false;
                    occupantStatusFragment.HideForSafetyStatus();
                    SetToolbarIcon(1);
                    SetFooter(1);

                    occupantStatusFragment.GetData();
                });
                // Cleared at once rather than inside the posted block, so a second press right
                // away does not take this branch again.
                IsShareSafetyStatus = false;



            }
            else if (IsBuildingLockScreen || IsBuildingRestore || IsImportantDocuments || IsEmergencyResolution)
            {
                RunOnUiThread(() =>
                {
                    _textviewAs.Text = "Tools";
                    toolsFragment.ShowHideToolsPanel(null);
                    SetFooter(1);
                    SetToolbarIcon(1);
                });
                IsBuildingLockScreen = false;
                IsBuildingRestore = false;
                IsImportantDocuments = false;
                IsEmergencyResolution = false;
            }
            else if (IsUserDetailsClicked)
            {
                // Leaves the user-details view inside live updates by showing the send-message and
                // tab layouts again and hiding mainLayoutOD.
                RunOnUiThread(() =>
                             {
                                 LiveUpdatesFragment._LayoutSendMessage.Visibility = ViewStates.Visible;
                                 LiveUpdatesFragment.tabbedLayout.Visibility = ViewStates.Visible;
                                 LiveUpdatesFragment.mainLayoutOD.Visibility = ViewStates.Gone;
                                 SetToolbarIcon(1);
                                 _textviewAs.Text = DroidUtilities.CheckForDrillMode() ? "DRILL in Progress" : GetString(Resource.String.LiveUpdates);
                                 IsUserDetailsClicked = false;
                             });

            }
            else
            {
                // Each tab switch through ShowFragment pushed one back-stack entry, so this pops
                // the last switch. When the stack is empty, it closes the activity.
                base.OnBackPressed();
                // A popped tab switch shows the previous tab again, which is now the current one.
                mcurrentFragment = SupportFragmentManager.Fragments.FirstOrDefault(f => !f.IsHidden) ?? mcurrentFragment;
            }
        }

        /// <summary>
        /// Shows a fragment and hides the previous one in a single back-stack transaction. When
        /// called on the UI thread, RunOnUiThread runs the block at once, so Hide acts on the old
        /// mcurrentFragment before the assignment below replaces it.
        /// </summary>
        public void ShowFragment(AndroidX.Fragment.App.Fragment fragment)
        {
            RunOnUiThread(() =>
            {
                using (var transaction = SupportFragmentManager.BeginTransaction())
                {
                    transaction.Hide(mcurrentFragment);
                    transaction.Show(fragment);
                    // The entry has no name. Each tab switch adds one, so each back press undoes
                    // one switch.
                    transaction.AddToBackStack(null);
                    transaction.CommitAllowingStateLoss();
                }
            });
            mcurrentFragment = fragment;
        }

        /// <summary>
        /// Dispatches by view identity to the tab handlers. Any other view, in practice the toolbar
        /// navigation icon, closes sub-panels in nearly the same order as OnBackPressed. When
        /// nothing is open, it leaves for MainActivity instead of popping the back stack.
        /// </summary>
        public void OnClick(View v)
        {
            SimpleStorage.SetContext(this);
            bool isIC = SimpleStorage.EditGroup("MkMobileStorage")
                                      .Get("IsIC", false);
            if (v == tabImpDocument)
            {
                ShowImpDocuments(v);
            }
            else if (v == tabLiveUpdates)
            {
                ShowLiveUpdates();
            }
            else if (v == tabOccuantStatus)
            {
                ShowOccupantsStatus(v);
            }
            else if (v == tabSafetyStatus)
            {
                ShowSafetyStatus(v);
            }
            else if (v == tabTools)
            {
                ShowTools(v);
            }
            else
            {
                showSoftKeyboard(v);
                // A new instance created here is not attached to the fragment manager.
                if (occupantStatusFragment == null)
                {
                    occupantStatusFragment = new OccupantStatusFragment();
                }

                if (IsOccupantDetailList)
                {
                    occupantStatusFragment.SetVisibiltyOccupantDetails();
                    IsOccupantlList = true;
                    IsOccupantDetailList = false;
                    // The occupant header image is switched to the back icon once the detail view
                    // closes.
                    occupantStatusFragment.imgOccupant.SetImageResource(Resource.Drawable.icon_back);
                }
                else if ((IsShareSafetyStatus && isIC == true) || IsOccupantlList)
                {
                    RunOnUiThread(() =>
                    {
                        _textviewAs.Text = "Occupant Status";
                        occupantStatusFragment?.HideForSafetyStatus();
                        SetToolbarIcon(1);
                        SetFooter(1);
                        // This path also switches the root layout to the dark background.
                        SetLightBg(false);
                        occupantStatusFragment.GetData();
                        IsOccupantlList = false;
                    });
                    IsShareSafetyStatus = false;
                }
                else if (IsBuildingLockScreen || IsBuildingRestore || IsImportantDocuments || IsEmergencyResolution)
                {
                    RunOnUiThread(() =>
                    {
                        _textviewAs.Text = "Tools";
                        toolsFragment.ShowHideToolsPanel(null);
                        SetFooter(1);
                        SetToolbarIcon(1);

                    });

                    IsBuildingLockScreen = false;
                    IsBuildingRestore = false;
                    IsImportantDocuments = false;
                    IsEmergencyResolution = false;
                }
                else
                {
                    // The report timer and LastUpdateTime are reset before the resolved check, so
                    // they are reset even when the method returns early below.
                    LiveUpdatesFragment.ResetEMCReportInfoTimer();
                    LiveUpdatesFragment.LastUpdateTime = null;
                    if (IsEmergencyResolved)
                    {
                        return; // prevent normal header behavior while in resolved state
                    }
                    if (IsUserDetailsClicked)
                    {
                        RunOnUiThread(() =>
                                     {
                                         LiveUpdatesFragment._LayoutSendMessage.Visibility = ViewStates.Visible;
                                         LiveUpdatesFragment.tabbedLayout.Visibility = ViewStates.Visible;
                                         LiveUpdatesFragment.mainLayoutOD.Visibility = ViewStates.Gone;
                                         SetToolbarIcon(1);
                                         _textviewAs.Text = DroidUtilities.CheckForDrillMode() ? "DRILL in Progress" : GetString(Resource.String.LiveUpdates);
                                         IsUserDetailsClicked = false;
                                     });
                    }
                    else
                    {
                        // Starts MainActivity and finishes this one, so the navigation click does
                        // not return here.
                        DroidUtilities.StartActivity(this, typeof(MainActivity));
                        Finish();
                    }
                }


            }

        }
        /// <summary>
        /// The IsIC tools tab. Marking it not clickable stops a tap on the selected tab from
        /// running again, and the other IsIC tabs are made clickable again.
        /// </summary>
        void ShowTools(View v)
        {
            showSoftKeyboard(v);

            RunOnUiThread(() =>
            {
                SetToolbarIcon(1);
                _textviewAs.Text = "Tools";
            });

            tabOccuantStatus.Clickable = true;
            tabLiveUpdates.Clickable = true;
            tabTools.Clickable = false;
            tabTools.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
            tabTools.SetTextColor(Color.ParseColor("#D72329"));

            tabOccuantStatus.SetTextColor(Color.ParseColor("#B81D1D1D"));
            tabLiveUpdates.SetTextColor(Color.ParseColor("#B81D1D1D"));

            tabLiveUpdates.SetBackgroundResource(0);
            tabOccuantStatus.SetBackgroundResource(0);

            // The static occupant polling timer is disposed and cleared when the occupant tab is
            // left. ShowOccupantsStatus starts it again through SetTimerToGetData.
            if (OccupantStatusFragment.getDataTimer != null)
            {
                OccupantStatusFragment.getDataTimer.Dispose();
                OccupantStatusFragment.getDataTimer = null;
            }
            // The repost flag is cleared on this tab switch, as in the occupant, live updates and
            // documents switches.
            quabeRa.Adapters.MessagesAdapter.IsMessageRepost = false;

            ShowFragment(toolsFragment);

        }

        /// <summary>
        /// The non-IC safety status tab. It shows the back icon, hides the footer and clears the
        /// fragment's status message before showing it.
        /// </summary>
        void ShowSafetyStatus(View v)
        {
            showSoftKeyboard(v);

            RunOnUiThread(() =>
            {
                SetToolbarIcon(2);
                _textviewAs.Text = "Safety Status";
            });

            tabImpDocument.Clickable = true;
            tabLiveUpdates.Clickable = true;
            tabSafetyStatus.Clickable = false;
            rlSafetyStatus.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
            tabSafetyStatus.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
            tabSafetyStatus.SetTextColor(Color.ParseColor("#D72329"));

            tabLiveUpdates.SetTextColor(Color.ParseColor("#B81D1D1D"));
            tabImpDocument.SetTextColor(Color.ParseColor("#B81D1D1D"));

            tabLiveUpdates.SetBackgroundResource(0);
            tabImpDocument.SetBackgroundResource(0);
            SetFooter(2);
            // A new instance created here would not be attached to the fragment manager.
            if (safetyStatusfragment == null)
            {
                safetyStatusfragment = new SafetyStatusFragment();
            }

            safetyStatusfragment.HideStatusMessage();
            ShowFragment(safetyStatusfragment);
        }

        /// <summary>
        /// The IsIC occupant tab. It fetches data once with GetData, starts the periodic fetch with
        /// SetTimerToGetData, then shows the fragment. Any exception is logged to analytics.
        /// </summary>
        void ShowOccupantsStatus(View v)
        {
            try
            {
                showSoftKeyboard(v);
                RunOnUiThread(() =>
                {
                    SetToolbarIcon(1);
                    _textviewAs.Text = "Occupant Status";
                    occupantStatusFragment.HideForSafetyStatus();
                    SetFooter(1);
                });

                tabOccuantStatus.Clickable = false;
                tabLiveUpdates.Clickable = true;
                tabTools.Clickable = true;
                tabOccuantStatus.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
                tabOccuantStatus.SetTextColor(Color.ParseColor("#D72329"));
                tabLiveUpdates.SetTextColor(Color.ParseColor("#B81D1D1D"));

                tabTools.SetTextColor(Color.ParseColor("#B81D1D1D"));

                tabLiveUpdates.SetBackgroundResource(0);
                tabTools.SetBackgroundResource(0);


                quabeRa.Adapters.MessagesAdapter.IsMessageRepost = false;

                if (occupantStatusFragment == null)
                {
                    occupantStatusFragment = new OccupantStatusFragment();
                }

                occupantStatusFragment.GetData();

                // Cleared so that a later back press does not take the shared-status branch.
                IsShareSafetyStatus = false;


                occupantStatusFragment.SetTimerToGetData();

                ShowFragment(occupantStatusFragment);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnClickTabOcc", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Both roles use this tab, so it makes every tab clickable again and resets every other
        /// tab's style, including tabs that are hidden.
        /// </summary>
        void ShowLiveUpdates()
        {
            try
            {
                RunOnUiThread(() =>
                {
                    SetToolbarIcon(2);
                    _textviewAs.Text = DroidUtilities.CheckForDrillMode() ? "DRILL in Progress" : GetString(Resource.String.Live_Updates);
                    // Cleared inside the posted block together with the title update.
                    IsShareSafetyStatus = false;
                });

                tabLiveUpdates.Clickable = false;
                tabImpDocument.Clickable = true;
                tabOccuantStatus.Clickable = true;
                tabSafetyStatus.Clickable = true;
                tabTools.Clickable = true;

                tabLiveUpdates.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
                tabLiveUpdates.SetTextColor(Color.ParseColor("#D72329"));
                tabOccuantStatus.SetTextColor(Color.ParseColor("#B81D1D1D"));
                tabTools.SetTextColor(Color.ParseColor("#B81D1D1D"));

                tabSafetyStatus.SetTextColor(Color.ParseColor("#B81D1D1D"));
                tabImpDocument.SetTextColor(Color.ParseColor("#B81D1D1D"));

                rlSafetyStatus.SetBackgroundResource(0);
                rlSafetyStatus.SetBackgroundResource(0);
                tabSafetyStatus.SetBackgroundResource(0);
                tabImpDocument.SetBackgroundResource(0);
                tabOccuantStatus.SetBackgroundResource(0);
                tabTools.SetBackgroundResource(0);
                tabOccuantStatus.SetBackgroundResource(0);

                // Stops occupant polling while live updates is shown.
                if (OccupantStatusFragment.getDataTimer != null)
                {
                    OccupantStatusFragment.getDataTimer.Dispose();
                    OccupantStatusFragment.getDataTimer = null;
                }
                quabeRa.Adapters.MessagesAdapter.IsMessageRepost = false;

                ShowFragment(liveUpdateFragment);
                SetFooter(1);

                // Resets live updates for one-way communication and closes any open user-details
                // view by hiding mainLayoutOD.
                LiveUpdatesFragment.ShowHideForOneWayCommunication();
                LiveUpdatesFragment.mainLayoutOD.Visibility = ViewStates.Gone;

            }
            catch (Exception ex)
            {
                Log.Debug(activeShooterActivity, "Exception:" + ex.Message);
            }


        }

        /// <summary>
        /// The non-IC important documents tab. It hides the keyboard for the tapped view and also
        /// for the currently focused view, then loads the document list into the fragment's
        /// recyclerView before showing it.
        /// </summary>
        void ShowImpDocuments(View v)
        {
            try
            {
                showSoftKeyboard(v);

                RunOnUiThread(() =>
                {
                    SetToolbarIcon(2);
                    _textviewAs.Text = "Important Documents";
                });

                tabImpDocument.Clickable = false;
                tabLiveUpdates.Clickable = true;
                tabSafetyStatus.Clickable = true;
                tabImpDocument.SetBackgroundColor(Color.ParseColor("#FBE8E9"));
                tabImpDocument.SetTextColor(Color.ParseColor("#D72329"));
                tabLiveUpdates.SetTextColor(Color.ParseColor("#B81D1D1D"));

                tabSafetyStatus.SetTextColor(Color.ParseColor("#B81D1D1D"));

                tabLiveUpdates.SetBackgroundResource(0);
                tabSafetyStatus.SetBackgroundResource(0);
                rlSafetyStatus.SetBackgroundResource(0);
                quabeRa.Adapters.MessagesAdapter.IsMessageRepost = false;

                InputMethodManager imn = (InputMethodManager)GetSystemService(InputMethodService);
                if (CurrentFocus != null)
                {
                    imn.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, 0);
                }

                if (impDocumentFragment != null)
                {
                    // Documents load only when the fragment exists.
                    ApplicationStartup.objImportantDocumentActivityHelper.GetDocuments(impDocumentFragment.recyclerView);
                }
                ShowFragment(impDocumentFragment);
            }

            catch (Exception ex)
            {
                Log.Debug(activeShooterActivity, "Exception:" + ex.Message);
            }

        }

        /// <summary>
        /// Shows LiveUpdatesFragment's building alert banner with the message rendered as HTML. A
        /// case-insensitive "safe" substring picks the green style; for example, "Building is SAFE"
        /// lowers to "building is safe" and matches. Any other text, such as "Lockdown in effect",
        /// gets the red warning style.
        /// </summary>
        public void ShowCustomPopup(string message)
        {
            try
            {
                quabeRa.Fragments.LiveUpdatesFragment.ShowHideForOneWayCommunication();

                quabeRa.Fragments.LiveUpdatesFragment.txtSafetyStatusMessage.TextFormatted = DroidUtilities.FromHtml(message);

                quabeRa.Fragments.LiveUpdatesFragment.rlBuildingAlert.Visibility = ViewStates.Visible;
                // When message is null, ?. yields null, the comparison with true is false, and the
                // warning style is used.
                if (message?.ToLower().Contains("safe") == true)
                {
                    quabeRa.Fragments.LiveUpdatesFragment.txtSafetyStatusMessage.SetTextColor(Color.Rgb(0, 150, 69));
                    quabeRa.Fragments.LiveUpdatesFragment.imgSafetyStatus.SetImageResource(Resource.Drawable.sward);
                    quabeRa.Fragments.LiveUpdatesFragment.bannerImgClose.SetImageResource(Resource.Drawable.banner_icon_close_red);
                    quabeRa.Fragments.LiveUpdatesFragment.rlBuildingAlert.SetBackgroundResource(Resource.Color.greenbg);
                }
                else
                {
                    quabeRa.Fragments.LiveUpdatesFragment.txtSafetyStatusMessage.SetTextColor(Color.Rgb(215, 35, 41));
                    quabeRa.Fragments.LiveUpdatesFragment.imgSafetyStatus.SetImageResource(Resource.Drawable.warning_icon);
                    quabeRa.Fragments.LiveUpdatesFragment.bannerImgClose.SetImageResource(Resource.Drawable.banner_icon_close_gray);
                    quabeRa.Fragments.LiveUpdatesFragment.rlBuildingAlert.SetBackgroundColor(Color.Rgb(255, 235, 236));
                }


                // Brought to the front so that sibling views do not cover the banner.
                quabeRa.Fragments.LiveUpdatesFragment.rlBuildingAlert.BringToFront();

                // The banner is hidden on the main looper after Constants.EMCBannerTime
                // milliseconds. Each call posts its own hide.
                Handler handler = new Handler(Looper.MainLooper);

                handler.PostDelayed(new Java.Lang.Runnable(() =>
                {
                    quabeRa.Fragments.LiveUpdatesFragment.rlBuildingAlert.Visibility = ViewStates.Gone;
                }), Constants.EMCBannerTime);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowCustomPopup", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Despite its name, this hides the soft keyboard for the window that holds the given view.
        /// The flag value 0 means no extra hide options.
        /// </summary>
        public void showSoftKeyboard(View view)
        {
            InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(view.WindowToken, 0);
        }

        /// <summary>
        /// All five tabs are registered, including tabs that are Gone for the current role.
        /// </summary>
        private void Initialize()
        {
            this.tabOccuantStatus.SetOnClickListener(this);
            this.tabImpDocument.SetOnClickListener(this);
            this.tabLiveUpdates.SetOnClickListener(this);
            this.tabSafetyStatus.SetOnClickListener(this);
            this.tabTools.SetOnClickListener(this);
        }

        /// <summary>
        /// Returns the name of the top back-stack entry, or an empty string when the stack is
        /// empty. Entries pushed by ShowFragment carry no name.
        /// </summary>
        string GetCurrentFragmentName()
        {
            int count = SupportFragmentManager.BackStackEntryCount;
            if (count <= 0)
            {
                return "";
            }
            return SupportFragmentManager.GetBackStackEntryAt(count - 1).Name;
        }

        /// <summary>
        /// Sets the heavy Avenir font on the call button and on the toolbar title.
        /// </summary>
        void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, toolbarCall911);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _textviewAs);
        }
    }
}
