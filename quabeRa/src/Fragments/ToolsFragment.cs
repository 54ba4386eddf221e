/*
 * Drives the tools screen of the emergency flow: a menu of three entries that swap in panels for
 * resolving the active emergency, locking or restoring the building, and browsing documents. On
 * view creation it binds the controls, reads the stored EmergencyDetails from SimpleStorage and,
 * off the UI thread, asks the service whether the lockdown entry should appear and which lockdown
 * state is current. The resolve and lockdown actions check network and site reachability first.
 * They then build a request from stored user, card and BLE beacon values, call the service on a
 * pool thread, and post toasts, alerts and panel changes back with RunOnUiThread. Screen flags,
 * footer and toolbar live as statics on ActiveShooterActivity, and the panel layouts are static
 * fields, so the most recently created view is the one acted on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Java.IO;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using Microsoft.AppCenter.Analytics;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using Application = Android.App.Application;
using Debug = System.Diagnostics.Debug;
using Environment = Android.OS.Environment;
using File = Java.IO.File;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Must be hosted by ActiveShooterActivity, because several handlers cast Activity to it and
    /// the panels update its static flags and footer.
    /// </summary>
    public class ToolsFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Static, so every instance writes the same slots in InitializeControls;
        /// ShowHideToolsPanel and the lockdown result handler act on whichever view was created
        /// last.
        /// </summary>
        public static LinearLayout lLayoutTools;
        public static RelativeLayout rlEmergencyResolution;
        public static RelativeLayout mainToolLayout;
        public static RelativeLayout rlUnlockDoors;
        public static RelativeLayout rlLockDoors;
        public static RelativeLayout rLayoutImportantDocuments;
        RelativeLayout tabEmergencyResolution, tabBuildingLockdown, tabImportantDocuments;
        Button btnResolveEmergency, btnLockAllDoors, btnUnlockAllDoors;
        /// <summary>
        /// Last known lockdown state of the emergency's building. It keeps the enum's default value
        /// until GetBuildingLockdownStatus's background task sets it, and it flips after each
        /// successful post. BuildingLockDownClick picks the panel from it, and both door buttons
        /// post it.
        /// </summary>
        private LockdownOrRestore currentLockdownStatus;
        ImageView imgEmergencyResolution, imgBuildingLockDown, imgViewImportantdocuments;
        TextView txtEmergencyResolution, txtBuildingLockDown, txtViewImportantdocuments, _txtEmergencyResolution;
        EditText _txtEmcResolveMsg;
        /// <summary>
        /// Message for the resolved alert, fixed in InitializeControls from the stored emergency
        /// type, or a default text when no emergency is stored.
        /// </summary>
        string emergencyResolvedMessage = string.Empty;
        private readonly string imageUrl1;
        private readonly string imageUrl2;
        private readonly string imageUrl3;
        private readonly string imageUrl4;
        private readonly string imageUrl5;
        private RecyclerView recyclerView;
        /// <summary>
        /// Starts false, so the lockdown entry stays hidden until the status query in
        /// InitializeControls reports a lockdown for the building.
        /// </summary>
        private bool isBuildingLockDownVisible = false;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.toolsFragment, container, false);
            // Controls must be found before BindEvent attaches handlers to them; BindEvent also
            // starts the lockdown status fetch.
            InitializeControls(view);
            BindEvent();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary> 
        /// Initializes the controls. 
        /// </summary> 
        private void InitializeControls(View view)
        {
            // The first statement casts Activity to ActiveShooterActivity; with any other host it
            // throws, the catch below logs it and every field after it stays unset.
            try
            {
                ((ActiveShooterActivity)Activity)._textviewAs.Text = "Tools";
                rlEmergencyResolution = view.FindViewById<RelativeLayout>(Resource.Id.rlEmergencyResolution);
                rlLockDoors = view.FindViewById<RelativeLayout>(Resource.Id.rlLockDoors);
                rlUnlockDoors = view.FindViewById<RelativeLayout>(Resource.Id.rlUnlockDoors);
                rLayoutImportantDocuments = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutImportantDocuments);


                lLayoutTools = view.FindViewById<LinearLayout>(Resource.Id.lLayoutTools);
                tabEmergencyResolution = view.FindViewById<RelativeLayout>(Resource.Id.tabEmergencyResolution);
                tabBuildingLockdown = view.FindViewById<RelativeLayout>(Resource.Id.tabBuildingLockdown);
                mainToolLayout = view.FindViewById<RelativeLayout>(Resource.Id.mainToolLayout);
                tabImportantDocuments = view.FindViewById<RelativeLayout>(Resource.Id.tabImportantDocuments);

                btnResolveEmergency = view.FindViewById<Button>(Resource.Id.btnResolveEmergency);
                btnLockAllDoors = view.FindViewById<Button>(Resource.Id.btnLockAllDoors);
                btnUnlockAllDoors = view.FindViewById<Button>(Resource.Id.btnUnlockAllDoors);


                imgBuildingLockDown = view.FindViewById<ImageView>(Resource.Id.imgBuildingLockDown);
                imgEmergencyResolution = view.FindViewById<ImageView>(Resource.Id.imgEmergencyResolution);
                imgViewImportantdocuments = view.FindViewById<ImageView>(Resource.Id.imgViewImportantdocuments);

                txtBuildingLockDown = view.FindViewById<TextView>(Resource.Id.txtBuildingLockDown);
                txtEmergencyResolution = view.FindViewById<TextView>(Resource.Id.txtEmergencyResolution);
                txtViewImportantdocuments = view.FindViewById<TextView>(Resource.Id.txtViewImportantdocuments);
                _txtEmcResolveMsg = view.FindViewById<EditText>(Resource.Id.txtEmcResolveMsg);
                _txtEmergencyResolution = view.FindViewById<TextView>(Resource.Id.txtEmergencyResolutionTitle);
                recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
                // Important documents are shown in a four-column grid; HasFixedSize tells the list
                // that its own size does not change with the adapter contents.
                GridLayoutManager gridLayoutManager = new GridLayoutManager(Android.App.Application.Context, 4);
                recyclerView.SetLayoutManager(gridLayoutManager);
                recyclerView.HasFixedSize = true;



                // SimpleStorage gets the application context before any group is read. A null
                // EmergencyDetails means no emergency is stored, which decides both the message
                // and whether the lockdown query runs.
                SimpleStorage.SetContext(Android.App.Application.Context);
                var EmcDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");

                // With no stored emergency, a fixed default resolved message is used; otherwise
                // the message depends on the emergency type. The lockdown status is only queried
                // when a stored emergency exists, and the query runs on a background task.
                emergencyResolvedMessage = EmcDetails == null ? "The emergency has been resolved. The GaldarixPresence app will now exit Emergency Mode."
                    : DroidUtilities.GetEmergencyResolvedMessage(EmcDetails.EmergencyType);
                if (EmcDetails != null)
                {
                    // The service call blocks, so it runs on a pool thread. Only the tab
                    // visibility change is posted back to the UI thread, and Activity?. skips it
                    // if the fragment has detached meanwhile.
                    Task.Run(() =>
                    {
                        try
                        {
                            // The request names only the emergency's building, so the first status
                            // entry is the one used.
                            var serviceResponse = ServiceHelper.GetBuildingLockDownStatus(Android.App.Application.Context, new GetBuildingLockdownStatusRequest() { BuildingIds = new List<int> { EmcDetails.BuildingId }.ToArray() });
                            if (serviceResponse.IsSuccess && serviceResponse.Data != null)
                            {
                                // An empty status list makes FirstOrDefault return null; the
                                // property access then throws into the catch below and the entry
                                // stays hidden.
                                isBuildingLockDownVisible = serviceResponse.Data.BuildingLockdownStatusList.FirstOrDefault().IsBuildingLockDown;
                                Activity?.RunOnUiThread(() => ShowHideBuildingLockDown());
                            }
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics("ToolInitializeControls", ex.Message, LogType.Exception);
                        }
                    });
                }
                // Runs at once with the current flag, normally false, so the entry is hidden until
                // the background query above answers.
                ShowHideBuildingLockDown();
                SetFontTypeFace();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ToolInitializeControls", ex.Message, LogType.Exception);
            }

        }
        /// <summary>
        /// Titles and the resolve button get the heavy weight; the message box gets the medium
        /// weight.
        /// </summary>
        private void SetFontTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, txtBuildingLockDown);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, txtEmergencyResolution);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, txtViewImportantdocuments);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, _txtEmergencyResolution);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, _txtEmcResolveMsg);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Heavy, btnResolveEmergency);
        }

        /// <summary>
        /// Creates an event when the buttons or text is clicked.
        /// </summary>
        private void BindEvent()
        {
            // The tab and the icon of each menu entry share one handler, so a tap on either opens
            // the same panel.
            btnResolveEmergency.Click += btnResolveEmergency_Click;
            btnLockAllDoors.Click += btnLockAllDoors_Click;
            btnUnlockAllDoors.Click += btnUnlockAllDoors_Click;
            tabEmergencyResolution.Click += (a, b) => { EmergencyResolveClick(); };
            imgEmergencyResolution.Click += (a, b) => { EmergencyResolveClick(); };
            tabBuildingLockdown.Click += (a, b) => { BuildingLockDownClick(); };
            imgBuildingLockDown.Click += (a, b) => { BuildingLockDownClick(); };
            tabImportantDocuments.Click += (a, b) => { ImportantDocumentClick(); };
            imgViewImportantdocuments.Click += (a, b) => { ImportantDocumentClick(); };
            // Fetches the lockdown state now so that currentLockdownStatus is usually set before
            // the lockdown panel is opened; the call is not awaited.
            GetBuildingLockdownStatus();
        }

        /// <summary>
        /// This method is used to show or hide the different panels.
        /// </summary>
        /// <param name="panleToShow"></param>
        public void ShowHideToolsPanel(RelativeLayout panleToShow)
        {
            try
            {
                // All five views are hidden first, so that exactly one of them ends up visible.
                lLayoutTools.Visibility = ViewStates.Gone;
                rlEmergencyResolution.Visibility = ViewStates.Gone;
                rlUnlockDoors.Visibility = ViewStates.Gone;
                rlLockDoors.Visibility = ViewStates.Gone;
                rLayoutImportantDocuments.Visibility = ViewStates.Gone;

                // A null panel means the tool menu itself; each case also sets its own background
                // on the parent layout.
                if (panleToShow != null)
                {
                    panleToShow.Visibility = ViewStates.Visible;
                    mainToolLayout.SetBackgroundResource(Resource.Drawable.new_tools_parent_bg);
                }
                else
                {
                    lLayoutTools.Visibility = ViewStates.Visible;
                    mainToolLayout.SetBackgroundResource(Resource.Drawable.EmergencyResolutionBackGround_Changes);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ShowHideToolsPanel", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Gone removes the entry from the layout rather than leaving an empty gap; this runs on
        /// the UI thread, both directly and from the status task.
        /// </summary>
        public void ShowHideBuildingLockDown()
        {
            if (isBuildingLockDownVisible)
            {
                tabBuildingLockdown.Visibility = ViewStates.Visible;
            }
            else
            {
                tabBuildingLockdown.Visibility = ViewStates.Gone;
            }
        }

        private void EmergencyResolveClick()
        {
            ((ActiveShooterActivity)Activity)._textviewAs.Text = ConstantMessages.EmergencyResolution;
            // Read on the calling thread before posting, so the lambda sees the emergency as
            // stored when the entry was tapped.
            var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    ShowHideToolsPanel(rlEmergencyResolution);
                    // Footer and toolbar index 2 is used by every tool panel opened from this
                    // fragment.
                    ActiveShooterActivity.SetFooter(2);
                    ActiveShooterActivity.SetToolbarIcon(2);
                    // Without stored details the message box keeps whatever text it already holds.
                    if (emergencyDetails != null)
                    {
                        _txtEmcResolveMsg.Text = DroidUtilities.GetEmergencyResolvedMessage(emergencyDetails.EmergencyType);
                    }
                    btnResolveEmergency.RequestFocus();

                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("EmergencyResolveClick", ex.Message, LogType.Exception);
                }
            });
            // Set right after posting, so the flag can be true before the posted panel change has
            // run.
            ActiveShooterActivity.IsEmergencyResolution = true;
        }

        private void BuildingLockDownClick()
        {
            try
            {
                ((ActiveShooterActivity)Activity)._textviewAs.Text = ConstantMessages.BuildingLockdown;
                Activity.RunOnUiThread(() =>
                {
                    ActiveShooterActivity.SetToolbarIcon(2);
                });

                // Restore shows the unlock-doors panel and Lockdown shows the lock-doors panel.
                // Any other value leaves the panels as they are, though the title and toolbar icon
                // above have already changed.
                if (currentLockdownStatus.Equals(LockdownOrRestore.Restore))
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ShowHideToolsPanel(rlUnlockDoors);
                        ActiveShooterActivity.SetFooter(2);
                    });
                    ActiveShooterActivity.IsBuildingLockScreen = true;
                }
                else if (currentLockdownStatus.Equals(LockdownOrRestore.Lockdown))
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ShowHideToolsPanel(rlLockDoors);
                        ActiveShooterActivity.SetFooter(2);
                    });
                    ActiveShooterActivity.IsBuildingRestore = true;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("BuildingLockDownClick", ex.Message, LogType.Exception);
            }
        }

        private void ImportantDocumentClick()
        {
            try
            {
                // Loads the documents into the grid before the panel is shown.
                ApplicationStartup.objImportantDocumentActivityHelper.GetDocuments(recyclerView);
                ((ActiveShooterActivity)Activity)._textviewAs.Text = ConstantMessages.ImportantDocuments;
                Activity.RunOnUiThread(() =>
                {
                    ShowHideToolsPanel(rLayoutImportantDocuments);
                    ActiveShooterActivity.SetToolbarIcon(2);
                    ActiveShooterActivity.SetFooter(2);
                });
                ActiveShooterActivity.IsImportantDocuments = true;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ImportantDocumentClick", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Both buttons post the current state, not a fixed one. On success
        /// PostBuildingLockDownStatus flips currentLockdownStatus and swaps the two panels, so the
        /// next tap posts the other value.
        /// </summary>
        void btnUnlockAllDoors_Click(object sender, EventArgs e)
        {
            PostBuildingLockDownStatus(currentLockdownStatus);
        }

        /// <summary>
        /// Same request as the unlock button; which action it means comes only from
        /// currentLockdownStatus.
        /// </summary>
        void btnLockAllDoors_Click(object sender, EventArgs e)
        {
            PostBuildingLockDownStatus(currentLockdownStatus);
        }

        void btnResolveEmergency_Click(object sender, EventArgs e)
        {
            ResolveEmergency();
        }

        /// <summary>
        /// async void so the click handler can start it; the whole body sits in one try, so
        /// exceptions are logged here instead of escaping.
        /// </summary>
        private async void ResolveEmergency()
        {

            try
            {
                // Shows a loading dialog capped at ten seconds; the network checks below hide it
                // again before they return.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));

                // Two checks: a connection must exist and the site must answer. Either failure
                // shows the same network error alert.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);

                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity,
                          EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.kastlebrand),
                         GetString(Resource.String.network_connection_error));
                    });
                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);

                    Activity.RunOnUiThread(() =>
                        DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.kastlebrand),
                            GetString(Resource.String.network_connection_error))
                    );
                    return;
                }
                SimpleStorage.SetContext(Android.App.Application.Context);
                // Missing keys fall back to empty strings, zero or false, so the request is still
                // built when the stored profile is incomplete.
                var FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
                var BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("BuildingNumber", string.Empty);
                var buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BuildingId", 0);
                var LastName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
                var InstId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("InstId", 0);
                var ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ExternalNumber", string.Empty);
                var CardID = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CardID", string.Empty);
                var VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("VirtualCard", string.Empty);
                // Minutes to add to local time to reach UTC. A device at UTC+5:30 has an offset of
                // 330 minutes, which is sent as -330; the int cast applies to TotalMinutes before
                // the negation.
                var offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;
                // Phone and email are read from a separate MobileNumber group.
                var mobileNo = SimpleStorage.EditGroup("MobileNumber").Get<string>("MobileNumber", string.Empty);
                var emailId = SimpleStorage.EditGroup("MobileNumber").Get<string>("EmailId", string.Empty);
                var enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
                var IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);
                var AsGuid = string.Empty;
                var EmcDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");
                // A stored guid is copied for the request. An emergency already marked
                // NormalOperation skips the service call and opens MainActivity.
                if (EmcDetails != null)
                {
                    if (!string.IsNullOrEmpty(EmcDetails.EcGuid))
                    {
                        AsGuid = EmcDetails.EcGuid;
                    }
                    if (EmcDetails.EmergencyStatus == (int)EmergencyStatus.NormalOperation)
                    {
                        DroidUtilities.StartActivity(Android.App.Application.Context, typeof(MainActivity));
                        return;
                    }
                }

                // Major and minor identify the beacon reported with the request; they stay zero
                // when no source below supplies them.
                ushort major = 0;
                ushort minor = 0;
                // With no last found reader, the BLE service's own major and minor are used only
                // when both are non-zero; otherwise the whitelist entry for the emergency's
                // building supplies them.
                if (DroidBleService.LastFoundReader == null)
                {
                    if (DroidBleService.Major == 0 || DroidBleService.Minor == 0)
                    {
                        var customReader = DroidBleService.CustomReaderWhiteList?.FirstOrDefault(a => a.BuildingId == EmcDetails.BuildingId);
                        if (customReader != null)
                        {
                            if (customReader.VObjectID.HasValue)
                            {
                                // The reader's VObjectID is split into two 16-bit halves: the low
                                // two bytes become minor and the next two major, so on a
                                // little-endian device 0x00030002 gives minor 2 and major 3.
                                var vObjBytes = BitConverter.GetBytes(customReader.VObjectID.Value);
                                minor = BitConverter.ToUInt16(vObjBytes, 0);
                                major = BitConverter.ToUInt16(vObjBytes, 2);
                            }
                        }
                    }
                    else
                    {
                        major = DroidBleService.Major;
                        minor = DroidBleService.Minor;
                    }
                }
                else
                {

                    // A found reader's values are used only if it belongs to the emergency's
                    // building; for a reader in another building, that building's whitelist entry
                    // is used instead.
                    var customReader = DroidBleService.LastFoundReader;
                    if (EmcDetails.BuildingId != customReader.BuildingId)
                    {
                        // Same split as above; without a matching entry or without a VObjectID
                        // both values stay zero.
                        var custom = DroidBleService.CustomReaderWhiteList?.FirstOrDefault(a => a.BuildingId == EmcDetails.BuildingId);
                        if (custom != null)
                        {
                            if (custom.VObjectID.HasValue)
                            {
                                var vObjBytes = BitConverter.GetBytes(custom.VObjectID.Value);
                                minor = BitConverter.ToUInt16(vObjBytes, 0);
                                major = BitConverter.ToUInt16(vObjBytes, 2);
                            }
                        }
                    }
                    else
                    {
                        major = DroidBleService.Major;
                        minor = DroidBleService.Minor;
                    }
                }
                // The RSSI is captured before the task starts.
                var rssi = DroidBleService.RssiValue;
                // The request and the handling of its response run on a pool thread; awaiting the
                // task routes any exception from inside it into the catch below.
                await Task.Factory.StartNew(() =>
                {
                    // Status NormalOperation with EntryLockoutCode Deactivated is the resolve
                    // request, and AdditionalInfo carries the user's text. The top-level building
                    // id comes from the stored emergency, while the cardholder block carries the
                    // building id stored for the user. AsGuid must be a valid GUID string: when no
                    // guid was stored it is empty, and the Guid constructor throws into the catch
                    // below.
                    var newRequest = new EmergencyRequest()
                    {
                        CardDetails = new CardDetails
                        {
                            CardID = CardID,
                            ExternalNumber = ExternalNumber,
                            VirtualCard = VirtualCard,
                        },
                        CardholderDetails = new CardholderDetails
                        {
                            FirstName = FirstName,
                            LastName = LastName,
                            CardholderInstId = InstId,
                            BuildingNumber = BuildingNumber,
                            BuildingId = buildingId,
                            IsIc = IsIc,
                            MobileNumber = mobileNo,
                            EmailId = emailId
                        },
                        EnterpriseId = enterpriseId,
                        BuildingId = EmcDetails.BuildingId,
                        EmergencyStatus = EmergencyStatus.NormalOperation,
                        DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        EntryLockoutCode = EntryLockoutCode.Deactivated,
                        IsDrillMode = false,
                        Major = major,
                        Minor = minor,
                        Rssi = rssi,
                        TimezoneOffset = offset,
                        EmergencyType = (EmergencyType)EmcDetails.EmergencyType,
                        EcGuid = new Guid(AsGuid),
                        AdditionalInfo = _txtEmcResolveMsg.Text
                    };
                    // Blocking call; the loading dialog is hidden right after it, whatever the
                    // outcome.
                    var response = ServiceHelper.Emergency(Android.App.Application.Context, newRequest);
                    DroidUtilities.HideCurrentDialog(Activity);
                    // The emergency is read again after the call, so the update below starts from
                    // the copy stored at that moment.
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    var emcDetails = new EmergencyDetails();
                    emcDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");
                    // Outcomes, in order: no response, inactive account, success with data,
                    // failure with only a message, failure with data, anything else.
                    if (response == null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.error_message), ToastLength.Short).Show();
                        });
                        return;
                    }

                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.", ToastLength.Short).Show();
                        });
                        return;
                    }

                    if (response.IsSuccess && response.Data != null)
                    {
                        // A success ends the emergency only when the returned status is
                        // NormalOperation; any other status falls through without feedback.
                        if (response.Data.Status.Equals(EmergencyStatus.NormalOperation))
                        {
                            // Clears the live updates list and stops its polling timer; Change
                            // with Infinite for both due time and period stops further callbacks.
                            if (LiveUpdatesFragment.messageListData != null)
                            {
                                LiveUpdatesFragment.messageListData = null;
                            }
                            if (LiveUpdatesFragment.getDataTimer != null)
                            {
                                LiveUpdatesFragment.getDataTimer.Change(Timeout.Infinite, Timeout.Infinite);
                                LiveUpdatesFragment.getDataTimer = null;
                            }
                            // The stored copy is marked NormalOperation rather than removed, so a
                            // later ResolveEmergency finds it and goes straight to MainActivity.
                            if (emcDetails != null)
                            {
                                emcDetails.EmergencyStatus = (int)EmergencyStatus.NormalOperation; //Update the emcstatus
                                SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", emcDetails);

                            }
                            ActiveShooterActivity.IsEmergencyResolved = true;
                            // CommitAllowingStateLoss lets the replacement go through even if the
                            // activity state has already been saved; the resolved fragment is put
                            // on the back stack.
                            ParentFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayoutFragment, new EmergencyResolvedFragment()).AddToBackStack("EmergencyResolvedFragment").CommitAllowingStateLoss();
                            SimpleStorage.EditGroup("MkMobileStorage").Put<string>("VirtualRoomResponse", string.Empty);
                        }
                    }
                    else if (!response.IsSuccess && response.Data == null && (!string.IsNullOrWhiteSpace(response.Message)))
                    {
                        // A failed call with only a message is recognised as an already restored
                        // emergency by its text, matched case-insensitively. The user then gets
                        // the resolved alert, whose Ok resets the stored emergency.
                        if (response.Message.Contains("Emergency Communication has been restored.", StringComparison.OrdinalIgnoreCase))
                        {
                            if (LiveUpdatesFragment.messageListData != null)
                            {
                                LiveUpdatesFragment.messageListData = null;
                            }
                            if (LiveUpdatesFragment.getDataTimer != null)
                            {
                                LiveUpdatesFragment.getDataTimer.Change(Timeout.Infinite, Timeout.Infinite);
                                LiveUpdatesFragment.getDataTimer = null;
                            }
                            Activity.RunOnUiThread(() =>
                            {
                                ShowAlert(Activity, DroidUtilities.GetNotificationResolvedTitle(emcDetails, Activity), emergencyResolvedMessage);
                            });
                            return;
                        }
                        else if (response.Message.Contains(GetString(Resource.String.error_message)))
                        {
                            // Only a message containing the localised error text gets a toast; any
                            // other message ends without feedback.
                            Activity.RunOnUiThread(() =>
                            {
                                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.error_message), ToastLength.Short).Show();
                            });
                            return;
                        }
                    }
                    else if (!response.IsSuccess && response.Data != null)
                    {
                        // A failed call that still returns NormalOperation data is treated as
                        // already resolved and shows the same alert.
                        if (response.Data.Status.Equals(EmergencyStatus.NormalOperation))
                        {
                            if (LiveUpdatesFragment.messageListData != null)
                            {
                                LiveUpdatesFragment.messageListData = null;
                            }
                            if (LiveUpdatesFragment.getDataTimer != null)
                            {
                                LiveUpdatesFragment.getDataTimer.Change(Timeout.Infinite, Timeout.Infinite);
                                LiveUpdatesFragment.getDataTimer = null;
                            }
                            Activity.RunOnUiThread(() =>
                            {
                                ShowAlert(Activity, DroidUtilities.GetNotificationResolvedTitle(emcDetails, Activity), emergencyResolvedMessage);
                            });
                            return;
                        }
                    }
                    else
                    {
                        // Covers success without data and failure with neither data nor message.
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.error_message), ToastLength.Short).Show();
                        });
                        return;
                    }
                });
            }

            catch (Exception ex)
            {
                // The log entry carries a fixed text with the UTC time instead of the exception
                // message; the dialog is hidden and no error is shown.
                var message = ex.Message;
                DroidUtilities.HideCurrentDialog(Activity);
                StringBuilder sb = new StringBuilder();
                sb.Append("Testing of fire alert sent error with date: " + DateTime.UtcNow.ToString());
                DroidUtilities.LogAnalytics("ResolveEmergency", sb.ToString(), LogType.Exception);
            }
        }
        /// <summary>
        /// Sets currentLockdownStatus for the emergency's building. Network failures end silently.
        /// The only user-facing results are the resolved alert, the error toast and the
        /// inactive-account toast.
        /// </summary>
        async void GetBuildingLockdownStatus()
        {
            try
            {
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    return;
                }
                // Returns if the fragment has detached, since every step below goes through
                // Activity.
                if (Activity == null)
                {
                    return;
                }
                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    return;

                }

                await Task.Factory.StartNew(() =>
                {
                    var ecDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");

                    // Without a stored emergency or guid the emergency counts as over: the
                    // resolved alert appears, and its Ok sends the user to MainActivity.
                    if (ecDetails == null || string.IsNullOrWhiteSpace(ecDetails.EcGuid))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            ShowAlert(Activity, DroidUtilities.GetNotificationResolvedTitle(ecDetails, Activity), emergencyResolvedMessage);
                        });
                        return;
                    }

                    // The query is keyed by the building number looked up from the emergency's
                    // building id.
                    var response = ServiceHelper.GetBuildingLockdownStatus(Android.App.Application.Context, DroidUtilities.GetBuildingNumber(ecDetails.BuildingId));
                    if (response == null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.error_message), ToastLength.Short).Show();
                        });
                        return;
                    }

                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.", ToastLength.Short).Show();
                        });
                        return;
                    }

                    if (response.IsSuccess && response.Data != null)
                    {
                        // Written from the pool thread; the UI-thread handlers read it on their
                        // next tap.
                        currentLockdownStatus = response.Data.LockdownOrRestore;
                    }
                });
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                DroidUtilities.LogAnalytics("GetBuildingLockdownStatus", ex.Message, LogType.Exception);
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }

        /// <summary>
        /// Posts the given state for the emergency's building together with the stored alert PIN
        /// and the operator's name. On success it flips currentLockdownStatus and swaps the lock
        /// and unlock panels.
        /// </summary>
        async void PostBuildingLockDownStatus(LockdownOrRestore lockdownOrRestore)
        {
            try
            {
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);

                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity,
                          EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.kastlebrand),
                         GetString(Resource.String.network_connection_error));
                    });
                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);

                    Activity.RunOnUiThread(() =>
                        DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.kastlebrand),
                            GetString(Resource.String.network_connection_error))
                    );
                    return;
                }
                await Task.Factory.StartNew(() =>
                {
                    var ecDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");

                    // As in GetBuildingLockdownStatus, a missing emergency or guid shows the
                    // resolved alert instead of posting.
                    if (ecDetails == null || string.IsNullOrWhiteSpace(ecDetails.EcGuid))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            ShowAlert(Activity, DroidUtilities.GetNotificationResolvedTitle(ecDetails, Activity), emergencyResolvedMessage);
                        });
                        return;
                    }

                    // These reads have no defaults, so a missing PIN or name comes back null; a
                    // null name joins as an empty string, giving an Operator of a single space
                    // when both are missing.
                    var code = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AlertPin");
                    var userFirstName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName");
                    var userLastName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName");
                    var bleReaderDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<List<BleReaderDetails>>("BleReaderDetailsList", new List<BleReaderDetails>());
                    var BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("BuildingNumber", null);
                    var IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);

                    // Building number and reader designator are both derived from the emergency's
                    // building id.
                    var postdata = new BuildingLockdownRequest()
                    {
                        BuildingId = ecDetails.BuildingId,
                        BuildingNumber = DroidUtilities.GetBuildingNumber(ecDetails.BuildingId),
                        LockdownOrRestore = lockdownOrRestore,
                        Operator = userFirstName + " " + userLastName,
                        ReaderDesignator = DroidUtilities.GetReaderDesignatorForEmc(ecDetails.BuildingId),
                        UserEnteredPin = code
                    };

                    // Blocking call on the pool thread; the dialog is hidden immediately
                    // afterwards.
                    var response = ServiceHelper.PostBuildingLockDown(Android.App.Application.Context, postdata);
                    DroidUtilities.HideCurrentDialog(Activity);
                    if (response == null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.error_message), ToastLength.Short).Show();
                        });

                        return;
                    }

                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.", ToastLength.Short).Show();
                        });
                        return;
                    }

                    // The flip runs on the UI thread together with the panel swap: Restore becomes
                    // Lockdown and shows the lock panel, and Lockdown becomes Restore and shows
                    // the unlock panel.
                    if ((response != null) && response.IsSuccess)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            if (currentLockdownStatus.Equals(LockdownOrRestore.Restore))
                            {
                                currentLockdownStatus = LockdownOrRestore.Lockdown;
                                rlLockDoors.Visibility = ViewStates.Visible;
                                rlUnlockDoors.Visibility = ViewStates.Gone;
                            }
                            else if (currentLockdownStatus.Equals(LockdownOrRestore.Lockdown))
                            {
                                currentLockdownStatus = LockdownOrRestore.Restore;
                                rlLockDoors.Visibility = ViewStates.Gone;
                                rlUnlockDoors.Visibility = ViewStates.Visible;
                            }
                        });
                    }
                    else
                    {
                        // A failed post leaves currentLockdownStatus and the panels unchanged and
                        // shows the generic error toast.
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.error_message), ToastLength.Short).Show();
                        });
                    }
                });

            }
            catch (Exception ex)
            {
                // Any exception, including one from the awaited task, hides the dialog, is logged
                // and shows the error toast.
                var message = ex.Message;
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("PostBuildingLockDownStatus", ex.Message, LogType.Exception);
                Activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.error_message), ToastLength.Short).Show();
                });
            }

        }
        /// <summary>
        /// This method shows alert
        /// </summary>
        /// <param name="context"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        private void ShowAlert(Context context, string title, string message)
        {
            try
            {
                // Builds the dialog on the UI thread even when the caller is already there; the
                // layout supplies a title, a message and two buttons, of which only Ok stays
                // visible.
                Activity.RunOnUiThread(() =>
                {
                    var builder = new AlertDialog.Builder(context);
                    var alertLayout = LayoutInflater.From(context).Inflate(Resource.Layout.dialog_alert_tap_reader_layout, null);

                    builder.SetView(alertLayout);
                    var alertTitle = alertLayout.FindViewById<TextView>(Resource.Id.txt_dia_title);
                    var alertMessage = alertLayout.FindViewById<TextView>(Resource.Id.txt_dia_message);
                    var okBtn = alertLayout.FindViewById<Button>(Resource.Id.positiveButton);
                    var noBtn = alertLayout.FindViewById<Button>(Resource.Id.negativeButton);

                    var alertDialog = builder.Create();
                    okBtn.Text = "Ok";
                    // Ok overwrites the stored emergency with a new, empty EmergencyDetails, then
                    // opens MainActivity and dismisses the dialog.
                    okBtn.Click += (a, b) =>
                    {
                        SimpleStorage.SetContext(Android.App.Application.Context);
                        SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", new EmergencyDetails());
                        DroidUtilities.StartActivity(context, typeof(MainActivity));
                        DroidUtilities.DismissAlertDialog(alertDialog);
                    };
                    noBtn.Visibility = ViewStates.Gone;

                    alertTitle.Text = title;
                    alertMessage.Text = message;
                    alertDialog.Show();
                });
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                DroidUtilities.LogAnalytics("ShowAlert", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Opens filePath in an external viewer. A viewer for application/pdf must exist first; the
        /// intent sent carries only the parsed URI and is started only if some activity resolves
        /// it, otherwise nothing happens.
        /// </summary>
        public void OpenPdf(string filePath)
        {
            try
            {

                if (CanDisplayPdf(Android.App.Application.Context))
                {
                    PackageManager packageManager = Context.PackageManager;
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(filePath));


                    if (intent.ResolveActivity(packageManager) != null)
                    {
                        StartActivity(intent);
                    }
                }
                else
                {
                    Activity.RunOnUiThread(() =>
                               Toast.MakeText(Android.App.Application.Context, "Please Install PDF viewer first.", ToastLength.Short).Show()
                   );
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                DroidUtilities.LogAnalytics("OpenPDF", ex.Message, LogType.Exception);
            }
        }


        /// <summary>
        /// Asks the package manager for activities that accept a VIEW intent typed application/pdf,
        /// counting only default-category matches; one or more means a viewer is installed.
        /// </summary>
        public bool CanDisplayPdf(Context context)
        {
            PackageManager packageManager = context.PackageManager;
            Intent testIntent = new Intent(Intent.ActionView);
            testIntent.SetType("application/pdf");
            var lst = packageManager.QueryIntentActivities(testIntent, PackageInfoFlags.MatchDefaultOnly);
            if (lst.Count > 0)
            {
                return true;
            }

            return false;
        }
       
    }
}
