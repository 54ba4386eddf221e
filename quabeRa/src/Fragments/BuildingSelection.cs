/*
 * Lets a user raise an emergency alert of one type for one building. It shows an alert panel with
 * the building, an emergency prompt and an editable message, and a second panel with a searchable
 * building list for changing the building. Buildings, the emergency list and user and card details
 * come from the MkMobileStorage group of SimpleStorage. The chosen building id is shared through
 * the ICSelectedBldgIdForEMC key, which the constructor, list selection, message fetch and alert
 * send all read or write. Work done off the UI thread updates views through
 * Activity.RunOnUiThread.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Also acts as its own SearchView query listener, so typing in the search box filters the
    /// building list through OnQueryTextChange.
    /// </summary>
    public class BuildingSelection : AndroidX.Fragment.App.Fragment, SearchView.IOnQueryTextListener
    {
        SearchView searchView;
        /// <summary>
        /// Shows the building list panel, whose adapter is rebuilt from lstBuildings or a filtered
        /// copy each time the query changes.
        /// </summary>
        private ListView buildingView;
        private TextView txtEmergencyType, txtEmergecnyType1, txtBuildingLocation, ChangeBuilding,ClearAllText,UseDefaultText;
        private EditText txtMesssage;
        private RelativeLayout RlBulidngListLayout,RlActiveShooterAlert;
        private ImageView imgEmergencyType;
        private Button btnAlertAll;
        /// <summary>
        /// Set by the argument constructor and restored from Arguments in OnCreate; it picks the
        /// icon, titles, default message and the type sent with the alert.
        /// </summary>
        private EmergencyType emergencyType;
        private TextView lblInitiatingAlertMessage;
        /// <summary>
        /// Building id passed in at construction; zero is the value a recreated fragment starts
        /// with before OnCreate reads it back from Arguments.
        /// </summary>
        private int bldgId;
        /// <summary>
        /// Full building list read from storage; the search filter always starts from this list,
        /// not from the current filtered result.
        /// </summary>
        List<BuildingLocations> lstBuildings = new List<BuildingLocations>();
        /// <summary>
        /// List the ListView currently shows; item clicks index into it by position, so it must be
        /// replaced together with the adapter.
        /// </summary>
        List<BuildingLocations> filteredBuildings = new List<BuildingLocations>();
        /// <summary>
        /// Obtained once, when the field is initialised, through the application context by the
        /// service name "input_method"; both keyboard helpers use it.
        /// </summary>
        InputMethodManager inputMethodManager = (InputMethodManager)Application.Context.GetSystemService("input_method");

        /// <summary>
        /// Parameterless constructor the framework uses when it recreates the fragment; state then
        /// comes only from Arguments.
        /// </summary>
        public BuildingSelection()
        {
        }

        /// <summary>
        /// Stores the selected building id at once, so a message fetch or send that runs before any
        /// list selection still finds a building. The same values go into Arguments so they survive
        /// recreation.
        /// </summary>
        public BuildingSelection(int buildingId, EmergencyType emergencyType)
        {
            this.bldgId = buildingId;
            this.emergencyType = emergencyType;
            SimpleStorage.EditGroup("MkMobileStorage").Put("ICSelectedBldgIdForEMC", bldgId);
            var args = new Bundle();
            args.PutInt("BuildingId", buildingId);
            args.PutInt("EmergencyType", (int)emergencyType);
            Arguments = args;
        }

        /// <summary>
        /// Restores the building id and emergency type from Arguments; the current field values act
        /// as defaults if a key is absent.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                bldgId = Arguments.GetInt("BuildingId", bldgId);
                emergencyType = (EmergencyType)Arguments.GetInt("EmergencyType", (int)emergencyType);
            }
        }

        /// <summary>
        /// Builds the view. Order matters here: GetBuildings fills filteredBuildings before
        /// OpenDefaultBuildingDetails looks the building up in it, and views are found before
        /// SetEmergencyType writes to them.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.BuildingSelection_layout, container, false);
            ((EmergencyActivity)Activity).ToolbarCall911.Text = "Call " + DroidUtilities.EmergencyNumber;
            ((EmergencyActivity)Activity).ToolbarCall911.Enabled = true;
            EmergencyActivity.SetEmergencyToolbarIcon(2);
            buildingView = view.FindViewById<ListView>(Resource.Id.FilteredBuildingLV);
            searchView = view.FindViewById<SearchView>(Resource.Id.svBuildings);
            ((Android.Widget.TextView)((Android.Widget.LinearLayout)(((Android.Widget.LinearLayout)((Android.Widget.LinearLayout)((Android.Widget.LinearLayout)(searchView.GetChildAt(0) as ViewGroup)).GetChildAt(2) as ViewGroup)).GetChildAt(1) as ViewGroup)).GetChildAt(0)).SetTextColor(Color.Black);
            searchView.FindViewById(Resource.Id.search_plate)?.SetBackgroundColor(Color.Transparent);
            // Loading the buildings here also sets lstBuildings and filteredBuildings, which later
            // steps depend on.
            buildingView.Adapter = new BuildingAdapter(Application.Context, GetBuildings());
            RlBulidngListLayout = view.FindViewById<RelativeLayout>(Resource.Id.RlBulidngListLayout);
            RlActiveShooterAlert = view.FindViewById<RelativeLayout>(Resource.Id.RlActiveShooterAlertLayout);
            txtMesssage = view.FindViewById<EditText>(Resource.Id.txtEmergencyMsg);
            // Keeps the message as plain text; the visible-password variation shows characters as
            // typed rather than masking them.
            txtMesssage.SetRawInputType(InputTypes.TextVariationVisiblePassword | InputTypes.ClassText);
            txtBuildingLocation = view.FindViewById<TextView>(Resource.Id.txtBuildingLocation);
            lblInitiatingAlertMessage = view.FindViewById<TextView>(Resource.Id.txtInitiatingAlertMessage);
            txtEmergencyType = view.FindViewById<TextView>(Resource.Id.txtEmergencyType);
            txtEmergecnyType1 = view.FindViewById<TextView>(Resource.Id.txtEmergencyType1);
            ChangeBuilding = view.FindViewById<TextView>(Resource.Id.ChangeBuilding);
            imgEmergencyType = view.FindViewById<ImageView>(Resource.Id.imgEmergencyType);
            btnAlertAll = view.FindViewById<Button>(Resource.Id.btnAlertAll);
            ClearAllText = view.FindViewById<TextView>(Resource.Id.txtClearAll);
            UseDefaultText = view.FindViewById<TextView>(Resource.Id.txtUseDefault);
            ChangeBuilding.Click += ChangeBuilding_Click;
            buildingView.ItemClick += LstView_ItemClick;
            btnAlertAll.Click += BtnAlertAll_Click;
            txtMesssage.TextChanged += TxtMesssage_TextChanged;
            ClearAllText.Click += ClearAllText_Click;
            ClearAllText.PaintFlags = PaintFlags.UnderlineText;
            UseDefaultText.Click += UseDefaultText_Click;
            UseDefaultText.PaintFlags = PaintFlags.UnderlineText;

            // Looks the ChangeBuilding view up again by id to underline it, in the same way as the
            // two text links above.
            view.FindViewById<TextView>(Resource.Id.ChangeBuilding).PaintFlags = PaintFlags.UnderlineText;
            SetEmergencyType();
            // Starts on the alert panel with the constructor's building, found by id rather than
            // by list position.
            OpenDefaultBuildingDetails(bldgId);
            setupSearchView();
            SetViewTypeFace();
            // Loading the message is started without being awaited, so the view is returned before
            // the message text arrives; SetEmergncyMessage writes the text back through
            // RunOnUiThread.
            Task.Factory.StartNew(async () => {
                await SetEmergncyMessage();
            });
            return view;
        }

        /// <summary>
        /// Replaces whatever the user typed with the server's default message for this emergency
        /// type, then moves focus to the alert button.
        /// </summary>
        private async void UseDefaultText_Click(object sender, EventArgs e)
        {
            
                await GetEmergencyMessage();
            btnAlertAll.RequestFocus();
           
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which disables the alert button unless the type is
        /// ActiveShooter.
        /// </summary>
        private void ClearAllText_Click(object sender, EventArgs e)
        {
            txtMesssage.Text = string.Empty;
        }

        /// <summary>
        /// Enables the alert button only when the message has non-blank text, except for
        /// ActiveShooter, which can always be sent. For example, a Fire alert with "   " is
        /// disabled and grey, while an ActiveShooter alert with "" stays enabled.
        /// </summary>
        private void TxtMesssage_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtMesssage.Text) && emergencyType != EmergencyType.ActiveShooter)
            {
                btnAlertAll.Enabled = false;
                btnAlertAll.SetBackgroundResource(Resource.Drawable.button_gray);
            }
            else
            {
                btnAlertAll.Enabled = true;
                btnAlertAll.SetBackgroundResource(Resource.Drawable.button_bg);
            }
        }

        /// <summary>
        /// Runs on the UI thread up to SendAlert's first await, so the view reads inside SendAlert
        /// happen there; exceptions that escape SendAlert are only written to the debug log.
        /// </summary>
        private async void BtnAlertAll_Click(object sender, EventArgs e)
        {
            try
            {
                await SendAlert();
            }
            catch (Exception ex)
            {
                Log.Debug("BuildingSelection", "---BtnAlertAll_Click---" + ex.Message);
            }
        }

        /// <summary>
        /// Sets the storage context before reading. Both fields get the same list instance, so at
        /// start the shown list and the full list are one object until a query replaces
        /// filteredBuildings.
        /// </summary>
        List<BuildingLocations> GetBuildings()
        {
            SimpleStorage.SetContext(Application.Context);
            lstBuildings = filteredBuildings = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingLocations", new List<BuildingLocations>());
            return lstBuildings;
        }

        /// <summary>
        /// Opens the tapped building by its position in filteredBuildings; passing id 0 tells the
        /// lookup to use the position instead. Failures are logged to analytics rather than thrown.
        /// </summary>
        void LstView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    OpenDefaultBuildingDetails(0, e.Position);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(LstView_ItemClick), ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Switches from the building list panel to the alert panel, shows the call button again
        /// and fills in the building details.
        /// </summary>
        private void OpenDefaultBuildingDetails(int buildingId, int position = 0)
        {
            RlActiveShooterAlert.Visibility = ViewStates.Visible;
            RlBulidngListLayout.Visibility = ViewStates.Gone;
            EmergencyActivity.IsBuildingFragment = false;
            ((EmergencyActivity)Activity).ToolbarCall911.Visibility = ViewStates.Visible;
            SetICInitiationBuildingDetails(buildingId, position);
        }

        /// <summary>
        /// Switches to the building list panel and opens the keyboard on the search box. The
        /// current message is saved under ICSelectedBuildingPrevMsg so SetEmergncyMessage can
        /// restore it when EmergencyActivity.IsBackpressed is set.
        /// </summary>
        private void ChangeBuilding_Click(object sender, EventArgs e)
        {
            ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Select Building";
            ((EmergencyActivity)Activity).ToolbarCall911.Visibility = ViewStates.Gone;
            RlActiveShooterAlert.Visibility = ViewStates.Gone;
            RlBulidngListLayout.Visibility = ViewStates.Visible;
            EmergencyActivity.IsBuildingFragment = true;
            searchView.RequestFocus();
            SimpleStorage.EditGroup("MkMobileStorage").Put("ICSelectedBuildingPrevMsg", txtMesssage.Text);
            ShowKeyboard();
        }

        /// <summary>
        /// Chooses the building by list position when buildingId is 0, otherwise by matching
        /// BuildingId. It then stores that id as the selected building and shows it as "(number)
        /// address", e.g. "(12) 1 Main St".
        /// </summary>
        private void SetICInitiationBuildingDetails(int buildingId, int position = 0)
        {
            List<BuildingLocations> lstBldg = filteredBuildings;
            BuildingLocations _bldg = new BuildingLocations();
            if (buildingId == 0)
            {
                _bldg = lstBldg.ElementAtOrDefault(position);
                // Only the list-selection path re-applies the emergency type; this puts back the
                // toolbar title that ChangeBuilding_Click replaced with "Select Building".
                SetEmergencyType();
            }
            else
            {
                _bldg = lstBldg.FirstOrDefault(a => a.BuildingId == buildingId);
            }

            // This stored id is the building that GetEmergencyMessage and SendAlert later read.
            SimpleStorage.EditGroup("MkMobileStorage").Put("ICSelectedBldgIdForEMC", _bldg.BuildingId);
            txtBuildingLocation.Text = "(" + _bldg.BuildingNumber + ") " + _bldg.BuildingAddress;
        }

        /// <summary>
        /// Fills the message box in one of three ways. After a back press it restores the saved
        /// previous message and clears the flag, so the next creation loads normally. Otherwise it
        /// uses the stored message for this emergency type, or fetches one from the server when
        /// that message is blank.
        /// </summary>
        private async Task SetEmergncyMessage()
        {
            SimpleStorage.SetContext(Application.Context);
            List<EmergencyItems> emergencyList = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyList", new List<EmergencyItems>());
            // Matches the stored list entry on the numeric value of the fragment's emergency type.
            EmergencyItems emergency = emergencyList.FirstOrDefault(x => x.EmergencyTypeId == (int)emergencyType);
            if (!EmergencyActivity.IsBackpressed)
            {
                if (string.IsNullOrWhiteSpace(emergency.Message))
                {
                    await GetEmergencyMessage();
                }
                else
                {
                    Activity.RunOnUiThread(() => { txtMesssage.Text = emergency.Message; });
                }
            }
            else
            {
                // Reads back the text ChangeBuilding_Click saved before the building list was
                // shown.
                var preMsg = SimpleStorage.EditGroup("MkMobileStorage").Get("ICSelectedBuildingPrevMsg", string.Empty);
                Activity.RunOnUiThread(() => { txtMesssage.Text = preMsg; });
                EmergencyActivity.IsBackpressed = false;
            }
        }

        /// <summary>
        /// Fetches default messages for the selected building and puts the one for this emergency
        /// type into the message box. It checks for a network connection first, then whether the
        /// site is reachable; each failure shows the network error alert and returns. Exceptions
        /// are logged, not rethrown.
        /// </summary>
        private async Task GetEmergencyMessage()
        {
            try
            {

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error_message)));
                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error_message)));
                    return;
                }


                // The loading dialog is given a five-second span, and it is hidden once the
                // request returns.
                DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);

                // The request is made inside a task that is awaited, so it does not block the
                // caller; view updates inside it go through RunOnUiThread.
                await Task.Factory.StartNew(() =>
                {
                    int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                    // Uses the selected building id and falls back to DefaultBuildingId when none
                    // has been stored (value 0).
                    var buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get("ICSelectedBldgIdForEMC", 0);
                    if (buildingId == 0)
                    {
                        buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get("DefaultBuildingId", 0);
                    }

                    var emergencyMessageReq = new EmergencyMessageRequest
                    {
                        BuildingId = buildingId,
                        EnterpriseId = enterpriseId
                    };

                    var response = ApplicationStartup.objEmergencyHelper.PostEmergencyMessage(emergencyMessageReq);
                    DroidUtilities.HideCurrentDialog(Activity);
                    // A null response ends the fetch quietly, with no alert and the message box
                    // left unchanged.
                    if (response == null)
                    {
                        return;
                    }

                    // A suspended or deactivated user gets the server message, or a generic retry
                    // text when that message is empty.
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), !string.IsNullOrEmpty(response.Message) ? response.Message : "The request did not go through. Please try again."));
                        return;
                    }

                    if (response != null && response.IsSuccess && response.Data != null)
                    {
                        Activity.RunOnUiThread(() => {
                            // Picks the message whose type matches this fragment's type; if none
                            // matches, the box keeps its current text.
                            EmergencyTypeMessage emessage = response.Data.EmergencyMessage.Find(x => x.EmergencyType == emergencyType);

                            if (emessage != null)
                            {
                                txtMesssage.Text = emessage.Body;
                            }

                        });
                    }
                });
            }
            catch (Exception e)
            {
                Log.Debug("BuildingSelection", "---GetEmergencyMessage---" + e.Message);
                DroidUtilities.LogAnalytics(nameof(BuildingSelection), e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Sends the emergency alert. Stored user, card and building values, the beacon identifiers
        /// and the message are all read before the background task starts; the request is then
        /// posted from that task. Each failure case hides the loading dialog and shows an alert,
        /// and a successful response goes to DroidUtilities.TakeActionAfterResponse.
        /// </summary>
        public async Task SendAlert()
        {
            try
            {

                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error_message)));
                    return;
                }

                SimpleStorage.SetContext(Application.Context);
                var emergencyList = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyList", new List<EmergencyItems>());

                // This entry's message is used only at the end, as the text passed on when the
                // user left the message box empty.
                EmergencyItems emergency = emergencyList?.FirstOrDefault(x => x.EmergencyTypeId == (int)emergencyType);
                string FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty);
                string LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty);
                int InstId = SimpleStorage.EditGroup("MkMobileStorage").Get("InstId", 0);
                string ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("ExternalNumber", string.Empty);
                string CardID = SimpleStorage.EditGroup("MkMobileStorage").Get("CardID", string.Empty);
                string VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get("VirtualCard", string.Empty);
                // Negated local UTC offset in minutes; the cast happens before the multiplication.
                // For example UTC+5:30 gives 330, then -330, and UTC-5 gives -300, then 300.
                int offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;

                // BuildingId and buildingId below are read from the same ICSelectedBldgIdForEMC
                // key.
                int BuildingId = SimpleStorage.EditGroup("MkMobileStorage").Get("ICSelectedBldgIdForEMC", 0);
                string mobileNo = SimpleStorage.EditGroup("MobileNumber").Get("MobileNumber", string.Empty);
                string emailId = SimpleStorage.EditGroup("MobileNumber").Get("EmailId", string.Empty);
                int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get("EnterpriseId", 0);
                bool IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);


                // Major and minor stay 0 unless one of the branches below finds values for them.
                ushort major = 0, minor = 0;
                var buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get("ICSelectedBldgIdForEMC", 0);
                // With a last found reader in the selected building, the service's current Major
                // and Minor are used. With a reader in another building, the values are built from
                // the whitelist entry for the selected building instead. If no such entry or
                // VObjectID exists, both stay 0.
                if (DroidBleService.LastFoundReader != null)
                {
                    var emBuildingId = DroidBleService.LastFoundReader.BuildingId;
                    if (buildingId != emBuildingId)
                    {
                        var _lastFoundReader = DroidBleService.CustomReaderWhiteList?.FirstOrDefault(a => a.BuildingId == buildingId);
                        if (_lastFoundReader != null)
                        {
                            if (_lastFoundReader.VObjectID.HasValue)
                            {
                                // Splits VObjectID into two 16-bit halves in the device's byte
                                // order. On a little-endian device 0x00030007 gives minor 7 from
                                // bytes 0-1 and major 3 from bytes 2-3.
                                var buffer = BitConverter.GetBytes(_lastFoundReader.VObjectID.Value);
                                minor = BitConverter.ToUInt16(buffer, 0);
                                major = BitConverter.ToUInt16(buffer, 2);
                            }
                        }
                    }
                    else
                    {
                        major = DroidBleService.Major;
                        minor = DroidBleService.Minor;
                    }
                }
                else if(DroidBleService.Major == 0 || DroidBleService.Minor == 0)
                {
                    var _lastFoundReader = DroidBleService.CustomReaderWhiteList?.FirstOrDefault(a => a.BuildingId == buildingId);
                    if (_lastFoundReader != null)
                    {
                        if (_lastFoundReader.VObjectID.HasValue)
                        {
                            var buffer = BitConverter.GetBytes(_lastFoundReader.VObjectID.Value);
                            minor = BitConverter.ToUInt16(buffer, 0);
                            major = BitConverter.ToUInt16(buffer, 2);
                        }
                    }
                }
                else
                {
                    major = DroidBleService.Major;
                    minor = DroidBleService.Minor;
                }
                int rssi = DroidBleService.RssiValue;
                // Read here, before the task starts, so the view is accessed on the calling
                // thread; the trimmed text also decides which message is passed on at the end.
                string additionalInfo = txtMesssage.Text.Trim();

                // StartNew with an async lambda returns a nested task, and Unwrap makes the await
                // wait for the inner work. Exceptions from the request therefore reach the catch
                // below.
                await Task.Factory.StartNew(async () =>
                {
                    // The loading dialog gets a fifteen-second span here, longer than the message
                    // fetch's five seconds.
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(15), null);
                    if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), GetString(Resource.String.network_error_message)));
                        return;
                    }

                    var cardDetails = new CardDetails()
                    {
                        CardID = CardID,
                        ExternalNumber = ExternalNumber,
                        VirtualCard = VirtualCard
                    };

                    var cardholderDetails = new CardholderDetails()
                    {
                        FirstName = FirstName,
                        LastName = LastName,
                        CardholderInstId = InstId,
                        BuildingNumber = DroidUtilities.GetBuildingNumber(buildingId),
                        BuildingId = buildingId,
                        IsIc = IsIc,
                        MobileNumber = mobileNo,
                        EmailId = emailId
                    };

                    // DeviceTime is local wall-clock time in 24-hour "yyyy-MM-dd HH:mm:ss" form,
                    // sent together with the offset computed above; the status is Occured, with
                    // manual lockout code and drill mode off.
                    var emergencyRequest = new EmergencyRequest()
                    {
                        CardDetails = cardDetails,
                        CardholderDetails = cardholderDetails,
                        EnterpriseId = enterpriseId,
                        BuildingId = BuildingId,
                        EmergencyStatus = EmergencyStatus.Occured,
                        DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        EntryLockoutCode = EntryLockoutCode.Manual,
                        IsDrillMode = false,
                        Major = major,
                        Minor = minor,
                        Rssi = rssi,
                        TimezoneOffset = offset,
                        AdditionalInfo = additionalInfo,
                        EmergencyType = emergencyType
                    };

                    var response = ServiceHelper.Emergency(Application.Context, emergencyRequest);
                    if (response == null)
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), "The request did not go through. Please try again."));
                        return;
                    }

                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information."));
                        return;
                    }

                    // This case is recognised only by an exact match on the server's message text.
                    if (!response.IsSuccess && response.Message == "You are not authorized to perform this operation.")
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), response.Message));
                        return;
                    }

                    if (response.IsSuccess && response.Data != null)
                    {
                        // A Test response also shows an explanatory alert that starts the main
                        // activity when dismissed; TakeActionAfterResponse still runs for it as
                        // for any other successful response.
                        if (response.Data.EmergencyType == EmergencyType.Test)
                        {
                            Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.app_name), "An email has been sent to you with the list of all cardholders who will receive notifications during an actual event.  No event has been created at this time.", () => DroidUtilities.StartMainActivity()));
                        }
                        // Passes the typed message, or the stored message for this type when the
                        // user left the box empty.
                        DroidUtilities.TakeActionAfterResponse(response, Activity, (string.IsNullOrEmpty(additionalInfo) ? emergency.Message : additionalInfo), string.Empty);
                    }
                }).Unwrap();
            }
            catch (Exception e)
            {
                // Any exception hides the loading dialog and is logged under ICSendAlert; the user
                // sees no alert for it.
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("ICSendAlert", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Filters on every keystroke with a case-insensitive substring match on BuildingAddress,
        /// using the current culture; "main" matches "12 Main St". An empty query restores the full
        /// list. Each change rebuilds the adapter and updates filteredBuildings, so clicked
        /// positions keep matching the shown rows. Returning true marks the change as handled.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    if (string.IsNullOrEmpty(newText))
                    {
                        filteredBuildings = lstBuildings;
                        buildingView.Adapter = new BuildingAdapter(Activity, lstBuildings);
                    }
                    else
                    {
                        var _bldgs = filteredBuildings = lstBuildings.Where(p => System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(p.BuildingAddress, newText, System.Globalization.CompareOptions.IgnoreCase) >= 0).ToList();
                        buildingView.Adapter = new BuildingAdapter(Activity, _bldgs);
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(nameof(OnQueryTextChange), ex.Message, LogType.Exception);
                }
            });

            return true;
        }

        /// <summary>
        /// Returning false leaves submit handling to the SearchView's default behaviour; filtering
        /// already happens as the text changes.
        /// </summary>
        public bool OnQueryTextSubmit(string query)
        {
            return false;
        }

        /// <summary>
        /// For each type this sets the icon, the toolbar title ("DRILL in Progress" whenever drill
        /// mode is on), the prompt text and EmergencyActivity._emergencyType. Only ActiveShooter
        /// renames the alert button. Test sets only the icon and title, and unknown types are just
        /// logged.
        /// </summary>
        private void SetEmergencyType()
        {
            switch (emergencyType)
            {
                case EmergencyType.ActiveShooter:
                    imgEmergencyType.SetImageResource(Resource.Drawable.shooter_1_notselected);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Active Shooter";
                    }
                    txtEmergencyType.Text = "Initiate Active Shooter Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.ActiveShooter;
                    btnAlertAll.Text = "Alert Everyone";
                    break;
                case EmergencyType.Fire:
                    imgEmergencyType.SetImageResource(Resource.Drawable.ic_fire_unselected);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Fire Alert";
                    }
                    txtEmergencyType.Text = "Initiate Fire Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.Fire;
                    break;
                case EmergencyType.Test:
                    imgEmergencyType.SetImageResource(Resource.Drawable.ic_fire_unselected);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Fire Alert";
                    }
                    break;
                case EmergencyType.GeneralEmergency:
                    imgEmergencyType.SetImageResource(Resource.Drawable.ic_general_emery);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Emergency";
                    }
                    txtEmergencyType.Text = "Initiate Emergency";

                    EmergencyActivity._emergencyType = EmergencyType.GeneralEmergency;
                    break;
                case EmergencyType.Power:
                    imgEmergencyType.SetImageResource(Resource.Drawable.ic_power_outage);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Power Outage";
                    }
                    txtEmergencyType.Text = "Initiate Power Outage Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.Power;
                    break;
                case EmergencyType.Network:
                    imgEmergencyType.SetImageResource(Resource.Drawable.ic_network_outage);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Network Outage";
                    }
                    txtEmergencyType.Text = "Initiate Network Outage Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.Network;
                    break;
                case EmergencyType.FacilityIssue:
                    imgEmergencyType.SetImageResource(Resource.Drawable.ic_facility_alert1);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Facility Issue";
                    }
                    txtEmergencyType.Text = "Initiate Facility Issue Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.FacilityIssue;
                    break;
                case EmergencyType.Weather:
                    imgEmergencyType.SetImageResource(Resource.Drawable.ic_weather_alert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Weather Alert";
                    }
                    txtEmergencyType.Text = "Initiate Weather Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.Weather;
                    break;
                case EmergencyType.SuspiciousActivity:
                    imgEmergencyType.SetImageResource(Resource.Drawable.suspicious_new);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Activity";
                    }
                    txtEmergencyType.Text = "Initiate Suspicious Activity Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.SuspiciousActivity;
                    break;
                case EmergencyType.SuspiciousPackage:
                    imgEmergencyType.SetImageResource(Resource.Drawable.suspicious_pkg_new);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Package";
                    }
                    txtEmergencyType.Text = "Initiate Suspicious Package Emergency";
                    EmergencyActivity._emergencyType = EmergencyType.SuspiciousPackage;
                    break;
                default:
                    Log.Debug("Information", "No opetion exist.");
                    break;
            }
        }

        /// <summary>
        /// Sets up the search box as always expanded, with this fragment as listener and a submit
        /// button. It then hides the keyboard and scales the query text to the screen height.
        /// </summary>
        private void setupSearchView()
        {
            searchView.SetIconifiedByDefault(false);
            searchView.SetOnQueryTextListener(this);
            searchView.SubmitButtonEnabled = true;
            searchView.QueryHint = "Search building";
            DismissKeyboard();
            // Reaches the query text field through the same internal child path as in
            // OnCreateView, casting each level through JavaCast.
            AutoCompleteTextView autoComplete = searchView.GetChildAt(0)
                .JavaCast<LinearLayout>()
                .GetChildAt(2)
                .JavaCast<LinearLayout>()
                .GetChildAt(1)
                .JavaCast<LinearLayout>()
                .GetChildAt(0)
                .JavaCast<AutoCompleteTextView>();
            // Screen height in density-independent units; for example 1920 px at density 3.0 gives
            // 640, and 0.02051 × 640 = 13.13, truncated to a text size of 13.
            int screenlayoutHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            autoComplete.TextSize = (int)(0.02051 * screenlayoutHeight);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Book, autoComplete);
        }

        /// <summary>
        /// Hides the keyboard using the search view's window token; it does nothing when searchView
        /// is null, and exceptions are logged to analytics.
        /// </summary>
        private void DismissKeyboard()
        {
            try
            {
                if (searchView != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(searchView.WindowToken, 0);
                }
            }
            catch (Exception ex)
            {
                var errormsg = ex.Message;
                DroidUtilities.LogAnalytics(nameof(DismissKeyboard), errormsg, LogType.Exception);
            }
        }

        /// <summary>
        /// Targets the focused view, or the search view when nothing has focus;
        /// ChangeBuilding_Click requests focus on the search view just before calling this. The
        /// forced show is followed by a toggle with ImplicitOnly.
        /// </summary>
        public void ShowKeyboard()
        {
            var activeFocusControl = Activity.CurrentFocus ?? searchView;
            inputMethodManager.ShowSoftInput(activeFocusControl, ShowFlags.Forced);
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }

        /// <summary>
        /// Applies Avenir fonts at fixed weights to the alert panel views and the toolbar call
        /// button, then turns off all-caps on the two text links.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtMesssage);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtEmergencyType);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtEmergecnyType1);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, ChangeBuilding);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, txtBuildingLocation);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, lblInitiatingAlertMessage);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, btnAlertAll);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, ClearAllText);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, UseDefaultText);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, ((EmergencyActivity)Activity).ToolbarCall911);
            UseDefaultText.SetAllCaps(false);
            ClearAllText.SetAllCaps(false);
        }
    }
}
