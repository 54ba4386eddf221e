/*
 * Runs a support screen that shows the cached support e-mail and phone number, refreshes them from
 * the backend, and on a tap sends a diagnostic report before opening a mail client or the dialer.
 * A tap runs a fixed chain: createPostDeviceInfoObject builds one request, postDeviceInfo uploads
 * it, populateLogDataObject merges the BLE service's log queue with fresh device entries into
 * logData, and postLogDataToBackend uploads that merged list. The mail tap then also runs
 * GeneratePDF to write an encrypted attachment. Location fixes arrive through OnLocationUpdate,
 * which sets lat, lon and BuildingIdDetectedNearUser. NearestBuildingDetails and the request
 * builder read those values later. The static deviceData list is shared by every caller of
 * LogAnalytics and is started over at each report.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Content;
using quabeRa;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Android.Bluetooth;
using quabeRa.Helper;
using quabeRa.Activities;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Android.Graphics;
using System.IO;
using quabeRa.Model;
using AndroidX.Core.Content;
using alraVo.Common;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Locations;
using System.Linq;
using Galdarix.Ble.DataContracts.Request;
using DroidUtilities = quabeRa.Helper.DroidUtilities;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Support screen. Shows the cached support e-mail and phone, refreshes them from the backend,
    /// and on tap gathers diagnostics, uploads them and opens an e-mail client or the dialer. It
    /// also receives location fixes through ILocationUpdate so the report can name the nearest
    /// building.
    /// </summary>
    public class ContactFragment : AndroidX.Fragment.App.Fragment, ILocationUpdate
    {
        Android.Widget.TextView _txtYourClient;
        TextView _txtContactEmail;
        /// <summary>
        /// Its Text is the recipient of the support e-mail, so the address shown on screen is the
        /// one used.
        /// </summary>
        public Android.Widget.TextView _txtEMail;
        public Android.Widget.TextView _txtYourClientServiceTeam;
        public Android.Widget.TextView txtTrubleShooting;
        /// <summary>
        /// Looked up with the same view id as _txtContactPhone, so both fields refer to one view.
        /// That view is the call button.
        /// </summary>
        Android.Widget.TextView _txtPhone;
        /// <summary>
        /// Assigned again from the Bluetooth manager each time a report is built or uploaded. It is
        /// not kept from earlier calls.
        /// </summary>
        BluetoothAdapter _bluetoothAdapter;
        RelativeLayout _rLayoutMail;
        RelativeLayout _rLayoutPhone;
        /// <summary>
        /// Set by OnLocationUpdate to the building number that matches BuildingIdDetectedNearUser.
        /// </summary>
        string BuildingNumbersNearUser = string.Empty;
        /// <summary>
        /// Cached support e-mail, loaded from storage by ContactDetails before the backend refresh.
        /// </summary>
        string ContactEmail;
        /// <summary>
        /// ContactPhone is read again from storage on every phone tap. DoorOpenTime is filled by
        /// createPostDeviceInfoObject and then copied into the request.
        /// </summary>
        string ContactPhone, DoorOpenTime;
        /// <summary>
        /// Loaded once in OnCreateView. It is the only list that NearestBuildingDetails, the GetAll
        /// helpers and OnLocationUpdate search, so a building missing here can never be matched.
        /// </summary>
        List<BuildingLocations> buildingLocations;
        /// <summary>
        /// Static, so it is shared across instances. It is true only while populateLogDataObject
        /// copies the queue, and every lifecycle exit sets it back to false.
        /// </summary>
        public static bool IsWritingLog { get; set; } = false;
        /// <summary>
        /// Stays null until CreateLocationRequest runs. While it is null, StartLocationUpdates
        /// requests nothing.
        /// </summary>
        LocationRequest mLocationRequest;
        public readonly AlertDialog alertDialog;

        /// <summary>
        /// Only its name is sent, as the LocationPermission string in the log upload.
        /// </summary>
        enum LocationPermisionType
        {
            None,
            Always,
            WhileInUse
        }

        public TextView _txtContactPhone;
        /// <summary>
        /// A value of 0 means no building detected. NearestBuildingDetails then skips the beacon
        /// step.
        /// </summary>
        int BuildingIdDetectedNearUser;
        /// <summary>
        /// Both stay 0 until the first fix arrives. The request rounds them to two decimals, so a
        /// report built before any fix sends 0.00, 0.00.
        /// </summary>
        double lat, lon;
        /// <summary>
        /// Guards against registering or removing the callback twice. It is read and written only
        /// inside posts to the main looper.
        /// </summary>
        bool isRequestingLocationUpdates;
        /// <summary>
        /// Stays null when Play Services is missing or location permission was absent at setup. The
        /// null-conditional calls then do nothing.
        /// </summary>
        FusedLocationProviderClient fusedLocationProviderClient;
        /// <summary>
        /// Built with this fragment as its target, so each fix it receives is handed to
        /// OnLocationUpdate.
        /// </summary>
        FusedLocationProviderCallback fusedLocationProviderCallback;
        /// <summary>
        /// In milliseconds: 600000 is 10 minutes, 2000 is 2 s, and 1000 is 1 s.
        /// </summary>
        const int EXPIRATION_DURATION = 600000;
        /// <summary>
        /// Passed to SetInterval and SetFastestInterval in CreateLocationRequest.
        /// </summary>
        const int SET_INTERVAL = 2000;
        const int FASTEST_INTERVAL = 1000;
        /// <summary>
        /// Static buffer that LogAnalytics appends to. addDeviceInfoInLog replaces it, so a report
        /// carries only entries added since the last collection pass.
        /// </summary>
        static List<LogInfo> deviceData = new List<LogInfo>();
        /// <summary>
        /// The merged snapshot for one report. It is written by populateLogDataObject and read by
        /// both postLogDataToBackend and GeneratePDF, so it must be filled before either of them
        /// runs.
        /// </summary>
        List<LogInfo> logData;
        /// <summary>
        /// Filled in OnCreateView. createPostDeviceInfoObject, addDeviceInfoInLog and the log
        /// upload all read it.
        /// </summary>
        DeviceInfo deviceInfo;

        /// <summary>
        /// Returns an empty list when nothing is stored.
        /// </summary>
        List<BuildingLocations> GetBuildings()
        {
            // The storage context must be set before EditGroup is used. Every other storage read
            // in this class goes through the same group name.
            PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);
            // The second argument is the default. A missing key therefore gives an empty list
            // rather than null.
            return PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<List<BuildingLocations>>("BuildingLocations", new List<BuildingLocations>());
        }

        /// <summary>
        /// Wires the whole screen. It styles the toolbar, binds the views, loads the buildings and
        /// shows cached contacts, then starts a refresh, may ask for location permission, attaches
        /// the two tap handlers, and prepares the location client. Any exception is logged and the
        /// inflated view is still returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_ContactUs, container, false);
            try
            {
                PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);

                MainActivity.SetLightBg(true);
                MainActivity.Footervisibility(false);
                quabeRa.Activities.MainActivity.Toolbarcolor(false);
                quabeRa.Activities.MainActivity.SetIconToolbar(2);
                ((MainActivity)Activity)._textview.Text = EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, Resource.String.Contact);
                // Lets this fragment add items to the activity's options menu.
                HasOptionsMenu = true;

                _txtEMail = view.FindViewById<TextView>(Resource.Id.txtEMail);
                // Underlines the e-mail text so it looks like a link.
                _txtEMail.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                _rLayoutMail = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutMail);
                _rLayoutPhone = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutPhone);
                _txtPhone = view.FindViewById<TextView>(Resource.Id.txtContactPhone);
                _txtPhone.SetBackgroundResource(Resource.Drawable.border12dp_outline_white_phone_button);
                // Sets the button caption from the enterprise-specific text for the CALL resource.
                EnterpriseHelper.Text(_txtPhone, Application.Context, Resource.String.CALL);

                txtTrubleShooting = view.FindViewById<TextView>(Resource.Id.txtTrubleShooting);
                _txtYourClientServiceTeam = view.FindViewById<TextView>(Resource.Id.txtYourClientServiceTeam);
                _txtContactPhone = view.FindViewById<TextView>(Resource.Id.txtContactPhone);
                _txtContactEmail = view.FindViewById<TextView>(Resource.Id.txtContactEmail);

                // Must run before ContactDetails and before any tap. NearestBuildingDetails and
                // the GetAll helpers read this list.
                buildingLocations = GetBuildings();
                SetViewTypeFace();
                // ContactDetails is async void. OnCreateView continues as soon as that method
                // reaches its first await and does not wait for the refresh to finish.
                ContactDetails();

                // Must be set before a tap can build a request, since the request and log builders
                // dereference it.
                deviceInfo = DroidUtilities.GetDeviceInfo();

                var Permissions = new List<string>
                {
                    Android.Manifest.Permission.AccessCoarseLocation,
                    Android.Manifest.Permission.AccessFineLocation
                };
                // Reloaded here so that the LocationPopupShown flag reflects what is saved now.
                ApplicationStartup.PermissionsSimpleStorage = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<PermissionsSimpleStorage>("PermissionsSimpleStorage", new PermissionsSimpleStorage());
                //Open permissions container setup if location permission is not given.
                if (!(!(ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessCoarseLocation) || ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation)) && ApplicationStartup.PermissionsSimpleStorage.LocationPopupShown) && !PermissionHelper.HasForegroundLocationPermission() && !DroidUtilities.IsNonBLEUser())
                {
                    // Passes this fragment and a fragment-specific request code, so the result can
                    // be routed back here.
                    PermissionHelper.PermissionPopup(Activity, alraVo.Common.PermissionRequestCode.CONTACT_FRAGMENT, Permissions, this);
                }

                //Mail
                if (!_txtEMail.HasOnClickListeners)
                {
                    // The loader is shown for at most 8 seconds. Both finally blocks hide it
                    // earlier.
                    _txtEMail.Click += (a, b) =>
                    {
                        // Collection, upload and PDF writing run off the UI thread. Each UI action
                        // is marshalled back with RunOnUiThread.
                        Task.Factory.StartNew(delegate
                        {
                            try
                            {
                                // These four calls run in this order on a background thread. The
                                // request object built first is shared by both uploads, and the
                                // log upload reads the logData that populateLogDataObject fills
                                // just before it.
                                DroidUtilities.LogAnalytics("Contact Us", "Writing Log started..", quabeRa.Model.LogType.Info);
                                Activity.RunOnUiThread(() => { DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(8)); });
                                // Returns null when there is no network. Both upload methods also
                                // return early when offline, before they touch the request.
                                var deviceInformationRequest = createPostDeviceInfoObject();
                                // postDeviceInfo is async void and is not awaited. The handler
                                // moves on while the device-info upload is still in progress.
                                postDeviceInfo(deviceInformationRequest);
                                populateLogDataObject();
                                // Starts the log upload with Task.Run and returns at once. The
                                // upload runs alongside PDF generation and the e-mail intent.
                                postLogDataToBackend(deviceInformationRequest);
                                // The PDF must be written before the intent is built, because the
                                // attachment URI points to that file. If there is no log data, no
                                // new file is written.
                                GeneratePDF();
                                // A suspended or deactivated account gets no e-mail intent. The
                                // finally block still hides the loader.
                                if (ApplicationStartup.IsSuspendedorDeactivated)
                                    return;

                                Intent email = new Intent(Intent.ActionSend);
                                // ExtraEmail expects an array, so the single address is wrapped in
                                // one.
                                email.PutExtra(Intent.ExtraEmail, new[] { _txtEMail.Text });
                                email.PutExtra(Intent.ExtraCc, new[] { "support@mobile-access.example" });
                                email.PutExtra(Intent.ExtraSubject, "GaldarixPresence Help");
                                email.PutExtra(Intent.ExtraText, "Thank you for helping me. Please find more details below.");
                                // Without these grants the receiving mail app cannot open the
                                // content URI.
                                email.AddFlags(ActivityFlags.GrantReadUriPermission);
                                email.AddFlags(ActivityFlags.GrantWriteUriPermission);
                                DroidUtilities.LogAnalytics("Contact Us", "Writing Log done..", quabeRa.Model.LogType.Info);
                                // Must match the path GeneratePDF writes to, or the attachment
                                // would point to a different file.
                                string FilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "KPLogs.pdf");
                                // FileProvider turns the private file into a content URI that the
                                // mail app can read. The authority must match the provider
                                // declared for the app.
                                var fileUri = FileProvider.GetUriForFile(Activity, "com.galdarix.galdarixPresence.fileprovider", new Java.IO.File(FilePath));
                                // ExtraStream carries the content URI of the attachment.
                                email.PutExtra(Intent.ExtraStream, fileUri);
                                //Need to specify a mime type for the email client to handle the extra stream data
                                email.SetType("message/rfc822");
                                // The UI post only queues StartActivity. This finally then hides
                                // the loader right away, without waiting for the mail client to
                                // open.
                                try
                                {
                                    //Start the email client
                                    Activity.RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            // Runs on the UI thread. ActivityNotFoundException is
                                            // caught here because no outer handler sees it once
                                            // the action has been posted.
                                            StartActivity(email);
                                        }
                                        catch (Android.Content.ActivityNotFoundException)
                                        {
                                            //If here then there is no email client
                                            Toast.MakeText(Activity, "There is no email client installed.", ToastLength.Short).Show();
                                        }
                                    });
                                }
                                finally
                                {
                                    DroidUtilities.HideCurrentDialog(Activity);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Failures anywhere in the chain are logged to analytics, and the
                                // user gets no message.
                                DroidUtilities.LogAnalytics("EMail.Click ", ex.Message, quabeRa.Model.LogType.Exception);
                            }
                            finally
                            {
                                // Also runs when the handler returns early for a suspended
                                // account, so the loader never stays up.
                                DroidUtilities.HideCurrentDialog(Activity);
                            }

                        });
                    };
                }

                // Registers at most one handler per view, so repeated setup does not make one tap
                // place several calls.
                if (!_txtPhone.HasOnClickListeners)
                {
                    // This handler runs on the UI thread and builds the request synchronously
                    // there, unlike the mail tap. The uploads still run in the background. Unlike
                    // the mail path, the suspension check comes before any upload.
                    _txtPhone.Click += (sender, e) =>
                    {
                        try
                        {
                            // Suspended or deactivated users get no upload and no dialer.
                            if (ApplicationStartup.IsSuspendedorDeactivated)
                                return;
                            // The same four steps as the mail tap, in the same order, but with no
                            // PDF.
                            var deviceInformationRequest = createPostDeviceInfoObject();
                            postDeviceInfo(deviceInformationRequest);
                            populateLogDataObject();
                            postLogDataToBackend(deviceInformationRequest);
                            // The number is re-read from storage so the one used is the latest
                            // value saved by ContactDetails.
                            ContactPhone = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ContactPhone", string.Empty);
                            // Opens the dialer with the stored number. An empty stored number is
                            // passed through unchanged.
                            Helper.DroidUtilities.OpenPhoneDialer(Activity, ContactPhone, Activity);
                        }
                        catch
                        {
                            // Uses this class's LogAnalytics, so the failure is also buffered in
                            // deviceData and appears in the next report.
                            ContactFragment.LogAnalytics("OnCreateView", "Error while accessing the phone click event.", LogType.Info);
                        }
                    };
                }

                //GET LOCATION
                if (PermissionHelper.HasForegroundLocationPermission())
                {
                    // The callback forwards each fix to OnLocationUpdate on this instance.
                    fusedLocationProviderCallback = new FusedLocationProviderCallback(Activity, this);
                    // Without Play Services the client stays null, and StartLocationUpdates and
                    // stopLocationUpdates then do nothing.
                    if (IsGooglePlayServicesInstalled())
                        fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(Activity);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnCreateView", ex.Message, LogType.Exception);
            }
            return view;
        }

        /// <summary>
        /// Returns true only when Play Services reports Success. Errors the user can resolve are
        /// logged with their code and text. Any other result returns false without a log entry.
        /// </summary>
        private bool IsGooglePlayServicesInstalled()
        {
            int queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Activity);
            if (queryResult == ConnectionResult.Success)
            {
                DroidUtilities.LogAnalytics("IsGooglePlayServicesInstalled", "Google Play Services is installed on this device.", quabeRa.Model.LogType.Info);
                return true;
            }
            if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
            {
                string errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
                DroidUtilities.LogAnalytics("IsGooglePlayServicesInstalled", $"There is a problem with Google Play Services on this device: {queryResult} - {errorString}", quabeRa.Model.LogType.Info);
            }
            return false;
        }

        /// <summary>
        /// Writes to logcat and buffers the entry in the static deviceData list, so the entry
        /// appears in the next report. Exceptions are swallowed and logged.
        /// </summary>
        public static void LogAnalytics(string methodName, string message, LogType logType = LogType.Info)
        {
            try
            {
                // Logcat gets only the message, while the buffered entry also keeps the method
                // name and log type.
                Android.Util.Log.Debug("galdarix", message);
                var dt = DateTime.Now;
                // LogTime uses a 12-hour clock without AM/PM. LogDateTime keeps the full value,
                // and that is what the upload uses.
                deviceData.Add(new LogInfo { LogTime = dt.ToString("MM/dd/yyyy hh.mm.ss.ffffff"), LogDateTime = dt, LogType = logType.ToString(), Message = message, MethodName = methodName });
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("galdarix", ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the device section of the report as LogInfo entries in deviceData. It covers
        /// the user, device and app version, reader list state, Bluetooth and GPS state, entry and
        /// exit history, power and foreground modes, permissions and scheduled jobs. Everything
        /// runs in one try block, so a failure stops the remaining lines but keeps those already
        /// written.
        /// </summary>
        void addDeviceInfoInLog()
        {
            try
            {
                // Starts the static list over, so each report holds only the entries from this
                // collection pass. LogAnalytics appends to this list.
                deviceData = new List<LogInfo>();
                // The stored EmailId is written to the report under the UserName label.
                string username = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EmailId", string.Empty);
                LogAnalytics("Device Info", string.Format("UserName  : {0}", username), LogType.Info);
                LogAnalytics("Device Info", string.Format("Device Model : {0}", deviceInfo.Model), LogType.Info);
                LogAnalytics("Device Info", string.Format("DeviceManufacturer  : {0}", deviceInfo.Manufacturer), LogType.Info);
                LogAnalytics("Device Info", string.Format("Device OS version  : {0}({1})", deviceInfo.BuildId, Android.OS.Build.VERSION.SdkInt), LogType.Info);
                LogAnalytics("Device Info", string.Format("AppVersion  : {0} ", deviceInfo.AppVersion), LogType.Info);
                // Never stored gives DateTime.MinValue, which prints as "0001-01-01 12:00:00 AM"
                // in this invariant 12-hour format.
                var ReaderlistTime = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("ReaderListUpdateTime", DateTime.MinValue).ToString("yyyy-MM-dd hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                LogAnalytics("Device Info", string.Format("Readerlist Update Time  : {0} ", ReaderlistTime), LogType.Info);
                // A reader counts when it is assigned or has an overlay config type. The same
                // filter feeds the "x/y" count in createPostDeviceInfoObject. A null reader list
                // skips both reader lines.
                List<BleReaderDetails> readerHistory = DroidBleService.CustomReaderWhiteList?.Where(x => x.IsAssigned || (alraVo.Common.CommonHelper.IsConfigReaderTypeOverlay(x.ConfigType)))?.ToList();
                if (readerHistory != null)
                {
                    LogAnalytics("Device Info", string.Format("Readerlist count  : {0} ", readerHistory.Count), LogType.Info);
                    // Shown when the reader list exists but no reader qualifies.
                    string maxDoorTime = "0001/01/01 12:00:00 AM";
                    if (readerHistory.Count > 0)
                        maxDoorTime = readerHistory.Max(r => r.DoorOpenTime).ToString("yyyy-MM-dd hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                    LogAnalytics("Device Info", string.Format("Last Credential Write Time  : {0} ", maxDoorTime), LogType.Info);
                }

                _bluetoothAdapter = BleHelper.DroidBluetoothManager.Instance.BluetoothAdapter;
                // Dereferenced without a null check. A device without an adapter ends the
                // collection here, and the catch logs it.
                bool isBluetoothOn = _bluetoothAdapter.IsEnabled;
                LogAnalytics("Device Info", string.Format("Bluetooth On?  : {0} ", isBluetoothOn), LogType.Info);
                bool isLocationServiceOn = true;
                // Only the GPS provider is checked. A missing manager or a disabled GPS both
                // report false, even if network location is on.
                using (var lm = (LocationManager)Activity.GetSystemService(Context.LocationService))
                {
                    if (lm == null || lm.IsProviderEnabled(LocationManager.GpsProvider) == false)
                        isLocationServiceOn = false;
                    LogAnalytics("Device Info", string.Format("Location Services On?  : {0} ", isLocationServiceOn), LogType.Info);
                }

                // Each stored entry whose status is "Entry" or "Exit" is listed, with case
                // ignored. For example, records "entry" 08:00 and "EXIT" 17:30 give one line each.
                List<EntryExitDetails> entryExit = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<List<EntryExitDetails>>("EntryExitLog", new List<EntryExitDetails>());
                if (entryExit != null)
                {
                    // Entries are sorted oldest first and joined with commas. An empty log gives
                    // an empty string after the label.
                    var lastEntry = entryExit.FindAll(x => x.Status.Equals("Entry", StringComparison.InvariantCultureIgnoreCase)).OrderBy(x => x.DateTime).Select(x => x.DateTime.ToString("yyyy-MM-dd hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));
                    var lastExit = entryExit.FindAll(x => x.Status.Equals("Exit", StringComparison.InvariantCultureIgnoreCase)).OrderBy(x => x.DateTime).Select(x => x.DateTime.ToString("yyyy-MM-dd hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));
                    LogAnalytics("Device Info", string.Format("Last 7 day's Entries  : {0} ", string.Join(",", lastEntry)), LogType.Info);
                    LogAnalytics("Device Info", string.Format("Last 7 day's Exits  : {0} ", string.Join(",", lastExit)), LogType.Info);
                }

                var failedEntryExit = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<List<FailedEntryExitDetails>>("FailedEntryExitLog", new List<FailedEntryExitDetails>());
                // An empty failed list writes no lines at all, while an empty entry/exit list
                // still writes empty labels.
                if (failedEntryExit != null && failedEntryExit.Count > 0)
                {
                    // Failed records are ordered by DateTime but print their DeviceTime string as
                    // stored, not a reformatted date.
                    var failedEntry = failedEntryExit.FindAll(x => x.Status.Equals("Entry", StringComparison.InvariantCultureIgnoreCase)).OrderBy(x => x.DateTime).Select(x => x.DeviceTime);
                    var failedExit = failedEntryExit.FindAll(x => x.Status.Equals("Exit", StringComparison.InvariantCultureIgnoreCase)).OrderBy(x => x.DateTime).Select(x => x.DeviceTime);
                    LogAnalytics("Device Info", string.Format("Last 7 day's Failed Entries  : {0} ", string.Join(",", failedEntry)), LogType.Info);
                    LogAnalytics("Device Info", string.Format("Last 7 day's Failed Exits  : {0} ", string.Join(",", failedExit)), LogType.Info);
                }
                LogAnalytics("Device Info", string.Format("Low Power Mode Enabled  : {0} ", DroidUtilities.IsLowPowerModeEnabled(Application.Context)), LogType.Info);
                var lastDoorOpenReader = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("LastOpenDoor", string.Empty);
                // Written only when a last door was stored.
                if (!string.IsNullOrWhiteSpace(lastDoorOpenReader))
                    LogAnalytics("Last Open Door", lastDoorOpenReader, LogType.Info);
                LogAnalytics("Device Info", string.Format("Low Power Mode Enabled  : {0} ", DroidUtilities.IsLowPowerModeEnabled(Application.Context)), LogType.Info);
                LogAnalytics("Device Info", string.Format("Foreground Mode Enabled  : {0} ", DroidUtilities.IsForgroundEnabled(Application.Context)), LogType.Info);
                // The power service is disposed after use. A null service skips the power-save
                // line.
                using (var powerService = Android.App.Application.Context.GetSystemService(Android.Content.Context.PowerService))
                {
                    if (powerService != null)
                    {
                        PowerManager pwr = (PowerManager)powerService;
                        LogAnalytics("Device Info", $"Device power save mode enabled : {pwr?.IsPowerSaveMode} ", LogType.Info);
                    }
                }
                // Read without a default. A missing record is null, and an unset date equals
                // MinValue, so both cases skip the line.
                var firstElevator = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<FirstSmartElevatorData>("FirstSmartElevatorDataDetails");
                if (firstElevator != null && firstElevator.DetectedDateTime != DateTime.MinValue)
                    LogAnalytics("Device Info", $"First Smart Elevator  : Floor Id: {firstElevator.FloorId}- Reader Id: {firstElevator.ReaderId}, Date Time: {firstElevator.DetectedDateTime.ToString(alraVo.Common.Constants.DateFormat)} ", LogType.Info);
                // Permission and job lines come last in the device section.
                LogPermissionsRequestInfo();
                LogJobSchdeuleInfo();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("addDeviceInfoInLog", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Writes one line per permission with its grant state, which prints as the enum name such
        /// as Granted or Denied. A null list from PermissionHelper.KPPermission writes nothing.
        /// </summary>
        void LogPermissionsRequestInfo()
        {
            try
            {
                var permissions = PermissionHelper.KPPermission();
                if (permissions != null)
                {
                    // Camera is added to the checked set, so its grant state appears in the report
                    // too.
                    permissions.Add(Android.Manifest.Permission.Camera);
                    foreach (var permission in permissions)
                    {
                        // Uses Activity, so this throws if the fragment is detached. The catch
                        // logs that.
                        LogAnalytics("Device Info", $"{permission} : {Activity.CheckSelfPermission(permission)} ", LogType.Info);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("LogPermissionsRequestInfo", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Writes one line per stored scheduled job with its name and time. An empty or missing
        /// list writes nothing.
        /// </summary>
        void LogJobSchdeuleInfo()
        {
            try
            {
                List<ScheduledJob> Jobs = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<List<ScheduledJob>>("ScheduledJob", new List<ScheduledJob>());
                if (Jobs != null && Jobs.Count > 0)
                {
                    foreach (var job in Jobs)
                    {
                        LogAnalytics("Device Info", $"Job Name : {job.JObName} Scheduled At: {job.ScheduledTime.ToString(alraVo.Common.Constants.DateFormat)} ", LogType.Info);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("LogJobSchdeuleInfo", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Sets Heavy weight on headings and buttons and Medium on labels. _txtContactPhone and
        /// _txtPhone are the same view, and the Heavy call on _txtPhone runs after the Medium one.
        /// </summary>
        void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtYourClientServiceTeam);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtTrubleShooting);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtContactPhone);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtPhone);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, _txtContactEmail);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, _txtEMail);
        }

        /// <summary>
        /// Builds the request that StartLocationUpdates needs. Until this has run, starting updates
        /// is a no-op.
        /// </summary>
        public void CreateLocationRequest()
        {
            try
            {
                // A new request replaces any earlier one, and already-registered updates keep
                // their old settings.
                mLocationRequest = LocationRequest.Create();
                // Balanced power accuracy: updates every 2 s, never faster than every 1 s, and the
                // request expires after 10 minutes.
                mLocationRequest.SetPriority(LocationRequest.PriorityBalancedPowerAccuracy);
                mLocationRequest.SetInterval(SET_INTERVAL);
                mLocationRequest.SetExpirationDuration(EXPIRATION_DURATION);
                mLocationRequest.SetFastestInterval(FASTEST_INTERVAL);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CreateLocationRequest", ex.Message, LogType.Exception);
            }
        }

        public override void OnResume()
        {
            // The base call comes before the try, so it runs even when the permission check
            // returns early.
            base.OnResume();
            try
            {
                // Without foreground location, neither the permission handling nor keyboard
                // dismissal runs on resume.
                if (!PermissionHelper.HasForegroundLocationPermission())
                    return;

                // Hands this fragment to the shared contact helper on each resume with permission.
                ApplicationStartup.objContactFragmentHelper.GetSetContactPermission(this);
                DismissKeyboard();
            }
            catch (Exception ex)
            {
                LogAnalytics("OnResume", ex.Message, LogType.Exception);
            }
        }

        public override void OnPause()
        {
            // Runs the same steps as OnStop, so leaving the screen tears down whichever of the two
            // runs first.
            base.OnPause();
            try
            {
                // Clears the flag in case leaving the screen interrupted a log snapshot.
                IsWritingLog = false;
                // MainActivity.NotificationReciever is a static receiver and is unregistered
                // through this activity. A failure is only written to logcat.
                if (MainActivity.NotificationReciever != null)
                    Activity.UnregisterReceiver(MainActivity.NotificationReciever);
                // Only posts the removal to the main looper, so it takes effect after this method
                // returns.
                stopLocationUpdates();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("ContactFragment", "---OnPause---" + ex.Message);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            try
            {
                // Repeats the OnPause steps. With the flag and the looper post, a second
                // stopLocationUpdates does nothing.
                IsWritingLog = false;
                if (MainActivity.NotificationReciever != null)
                    Activity.UnregisterReceiver(MainActivity.NotificationReciever);
                stopLocationUpdates();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("ContactFragment", "---OnStop---" + ex.Message);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                IsWritingLog = false;
                // This path unregisters through DroidUtilities instead of directly on the
                // activity.
                DroidUtilities.UnRegisterNotificationReciever(Activity);
                stopLocationUpdates();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("ContactFragment", "---OnDestroy---" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the device-info request from stored user and card data, the BLE service's static
        /// state, location values and system settings. The log upload reuses the same object. It
        /// returns null when offline or when building fails, and the failure is logged as Info.
        /// </summary>
        DeviceInformationRequest createPostDeviceInfoObject()
        {
            DeviceInformationRequest deviceInformationRequest = null;
            try
            {
                bool isLocationServiceOn = false;
                // Only GPS counts, as in addDeviceInfoInLog. A null manager counts as off.
                using (var lm = (LocationManager)Activity.GetSystemService(Context.LocationService))
                {
                    isLocationServiceOn = lm != null && lm.IsProviderEnabled(LocationManager.GpsProvider);
                }
                // Sets the storage context from the activity before the reads below.
                PerpetualEngine.Storage.SimpleStorage.SetContext(Activity);
                // Formatted with the shared DateFormat and invariant culture. postLogDataToBackend
                // later parses this string back with Convert.ToDateTime.
                var ReaderlistTime = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("ReaderListUpdateTime", DateTime.MinValue).ToString(alraVo.Common.Constants.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
                var username = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EmailId", string.Empty);
                var phoneNumber = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("MobileNumber", string.Empty);
                var FirstName = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
                var LastName = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
                // Taken without the assigned/overlay filter, so the door time below is the latest
                // over every reader in the list.
                ConcurrentBag<BleReaderDetails> readerHistory = DroidBleService.CustomReaderWhiteList;
                var enterpriseName = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("EnterpriseName", string.Empty);
                var cardId = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CardID", string.Empty);
                var virtualCardNumber = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("VirtualCard", string.Empty);
                var ExtNumber = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ExternalNumber", string.Empty);
                // Offset in minutes with the sign flipped. For example, UTC+05:30 gives 330, which
                // is sent as -330, and UTC-04:00 is sent as 240.
                int currentTimeZone = (int)System.TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * -1;
                int InstId = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<int>("InstId", 0);
                // No reader list yet (scanning not started) or an empty one gives no door time,
                // which is sent as the 1900 value below.
                DateTime doorOpenTime = readerHistory?.Count > 0 ? readerHistory.Max(r => r.DoorOpenTime) : DateTime.MinValue;
                var enterpriseId = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
                string lastkDoorReader = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("LastOpenDoor", string.Empty);
                string sAppLaunchTime = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AppLaunchTime", string.Empty);
                string sAppRegistrationTime = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AppRegistrationTime", string.Empty);
                bool lowPower = DroidUtilities.IsLowPowerModeEnabled(Application.Context);
                // The value is negated, so BackgroundRefresh reports the inverse of
                // IsForgroundEnabled.
                bool foreground = !DroidUtilities.IsForgroundEnabled(Application.Context);
                string serviceUuid = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ServiceUUID", string.Empty);

                // An unset DateTime prints differently depending on culture, so both forms are
                // checked. Either one is replaced by a fixed 1900 value instead of year 1.
                if (doorOpenTime.ToString() == "1/1/0001 12:00:00 AM" || doorOpenTime.ToString() == "01/01/0001 00:00:00")
                {
                    DoorOpenTime = "1/1/1900 12:00:00 AM";
                }
                else
                {
                    // A real time uses the shared DateFormat, so it matches the other dates in the
                    // request.
                    DoorOpenTime = doorOpenTime.ToString(alraVo.Common.Constants.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
                }
                // LastOpenDoor is read as "Name(Id)". For example, "Lobby(123)" gives id 123 and
                // name "Lobby". Without parentheses the whole string becomes the name and TryParse
                // leaves the id at 0.
                var lastReaderString = lastkDoorReader?.Split('(').LastOrDefault().TrimEnd(')');
                int lastReaderId = 0;
                int.TryParse(lastReaderString, out lastReaderId);
                // Takes the text before the first "(". For "A(B)(7)" that gives name "A" and id 7,
                // since the id comes from the last part.
                string lastReaderName = lastkDoorReader?.Split('(').FirstOrDefault();

                // For example, "u1,u2,u3" splits into 3. Empty parts from a trailing comma are
                // counted too.
                char[] charSeparator = new char[] { ',' };
                // The number of comma-separated service UUIDs, or 0 when the setting is blank. For
                // example, 3 UUIDs and 5 qualifying readers produce "3/5".
                int AssignedReaders = string.IsNullOrWhiteSpace(serviceUuid) ? 0 : serviceUuid.Split(charSeparator).Count();
                // The null check is explicit, and ?? 0 covers the same case a second time.
                int GaldarixReaders = DroidBleService.CustomReaderWhiteList == null ? 0 : DroidBleService.CustomReaderWhiteList?.Where(x => x.IsAssigned || (alraVo.Common.CommonHelper.IsConfigReaderTypeOverlay(x.ConfigType)))?.Count() ?? 0;
                string assignedEnterprisesAndReaders = string.Format("{0}/{1}", AssignedReaders, GaldarixReaders);
                // Read before the network check, so the building lookup also runs when the method
                // then returns null.
                BuildingLocations nearestBldg = NearestBuildingDetails();
                // The check runs after all local values are read, but without a connection no
                // request is built. Callers then receive null.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.LogAnalytics("createPostDeviceInfoObject", "Network connection unavailable.", quabeRa.Model.LogType.Info);
                    return null;
                }
                // Coordinates are rounded to two decimals, for example 12.3456 becomes 12.35. A
                // Major or Minor of 0 is sent as 1. With no nearest building, the number is
                // "Building not detected" and the id is 0. DeviceTime uses the shared format with
                // the current culture, while the other dates use invariant culture.
                deviceInformationRequest = new DeviceInformationRequest()
                {
                    OsVersion = deviceInfo.BuildId,
                    Device = string.Format("{0} {1}", deviceInfo.Manufacturer, deviceInfo.Model),
                    LastWhiteListUpdate = ReaderlistTime,
                    LastReaderUsedTime = string.IsNullOrWhiteSpace(DoorOpenTime) ? DateTime.MinValue.ToString(alraVo.Common.Constants.DateFormat, System.Globalization.CultureInfo.InvariantCulture) : DoorOpenTime,
                    LocationServices = isLocationServiceOn ? "ON" : "OFF",
                    DeviceTime = DateTime.Now.ToString(alraVo.Common.Constants.DateFormat),
                    TimezoneOffset = currentTimeZone,
                    Latitude = Math.Round(Convert.ToDecimal(lat), 2),
                    Longitude = Math.Round(Convert.ToDecimal(lon), 2),
                    Carrier = DroidUtilities.GetMobileCarrierName(Application.Context),
                    Rssi = DroidBleService.RssiValue,
                    Major = DroidBleService.Major == 0 ? (ushort)1 : DroidBleService.Major,
                    Minor = DroidBleService.Minor == 0 ? (ushort)1 : DroidBleService.Minor,
                    ReaderId = lastReaderId,
                    AllowLocationAccess = CheckLocationPermission(),
                    AppLaunchTime = sAppLaunchTime,
                    AppRegistrationTime = sAppRegistrationTime,
                    LowPowerModeEnabled = Convert.ToString(lowPower),
                    LastReaderName = lastReaderName,
                    WiFiStatus = Convert.ToString(DroidUtilities.GetWiFiConnectivity(Application.Context)),
                    BackgroundRefresh = Convert.ToString(foreground),
                    AssignedEnterprisesAndReaders = Convert.ToString(assignedEnterprisesAndReaders),
                    BldgLocations = GetAllBuildingLocations(),
                    BuildingIds = GetAllBuildingIds(),
                    CardholderDetails = new Galdarix.Ble.DataContracts.CardholderDetails
                    {
                        EnterpriseName = enterpriseName,
                        BuildingNumber = nearestBldg != null ? nearestBldg.BuildingNumber : "Building not detected",
                        EnterpriseID = enterpriseId,
                        EmailId = username,
                        MobileNumber = phoneNumber,
                        FirstName = FirstName,
                        BuildingId = nearestBldg != null ? nearestBldg.BuildingId : 0,
                        LastName = LastName,
                        CardholderInstId = InstId,
                        AppLatestVersion = deviceInfo?.AppVersion
                    },
                    CardDetails = new Galdarix.Ble.DataContracts.CardDetails
                    {
                        CardID = cardId,
                        VirtualCard = virtualCardNumber,
                        ExternalNumber = ExtNumber
                    }
                };
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("createPostDeviceInfoObject", string.Format(" Error while creating post device info object: {0}", ex.Message), LogType.Info);
            }
            return deviceInformationRequest;
        }

        /// <summary>
        /// Uploads the device-info request after a connectivity check and a reachability check. It
        /// is async void, so callers cannot await it, and every failure is caught and logged here.
        /// </summary>
        private async void postDeviceInfo(DeviceInformationRequest request)
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.LogAnalytics("postDeviceInfo", "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.", LogType.Info);
                    return;
                }
                // WiFiInternetStatus is set on the shared request object before the upload. The
                // same object is also passed to the log upload.
                bool isSiteReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                // Set before the reachability early return, so an unreachable site is still
                // recorded as "False" on the shared request.
                request.WiFiInternetStatus = Convert.ToString(isSiteReachable);
                if (!isSiteReachable)
                {
                    DroidUtilities.LogAnalytics("PostDeviceInfo", "Post Device  Info API is not reachable", LogType.Info);
                    return;
                }
                // ServiceHelper.DeviceInfo is a synchronous call, so it runs on a pool thread, and
                // the await keeps the outer catch in effect.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var response = ServiceHelper.DeviceInfo(Application.Context, request);
                        // A null response is dropped silently. Only an explicit failure is logged,
                        // and then with an empty text when the message is blank.
                        if (response == null)
                            return;
                        if (response?.IsSuccess == false)
                        {
                            DroidUtilities.LogAnalytics("PostDeviceInfo", string.IsNullOrWhiteSpace(response?.Message) ? string.Empty : response?.Message, quabeRa.Model.LogType.Exception);
                        }
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("PostDeviceInfo", ex.Message, LogType.Exception);
                    }
                });
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("PostDeviceInfo", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Sends the merged logData with device and permission details built from the shared
        /// request. It runs as a fire-and-forget Task.Run, reads logData when the task runs, and
        /// every exception is logged inside the task.
        /// </summary>
        void postLogDataToBackend(DeviceInformationRequest deviceInformationRequest)
        {
            Task.Run(async () =>
            {
                try
                {
                    // Read before the network check, so it is read even when the upload is
                    // skipped.
                    string countryDialCode = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CountryDialCode", string.Empty);
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        DroidUtilities.LogAnalytics("postLogDataToBackend", "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.", LogType.Info);
                        return;
                    }
                    bool isSiteReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                    if (!isSiteReachable)
                    {
                        DroidUtilities.LogAnalytics("postLogDataToBackend", "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.", LogType.Info);
                        return;
                    }

                    // Read again here, separately from the value used in addDeviceInfoInLog.
                    _bluetoothAdapter = BleHelper.DroidBluetoothManager.Instance.BluetoothAdapter;
                    bool isBluetoothOn = _bluetoothAdapter.IsEnabled;
                    var locationType = LocationPermisionType.None;
                    // WhileInUse requires both coarse and fine. A background grant then overrides
                    // it with Always.
                    if (Activity.CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted && Activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                        locationType = LocationPermisionType.WhileInUse;
                    if (Activity.CheckSelfPermission(Android.Manifest.Permission.AccessBackgroundLocation) == Android.Content.PM.Permission.Granted)
                        locationType = LocationPermisionType.Always;

                    List<Galdarix.Ble.DataContracts.DeviceLog> deviceLogs = new List<Galdarix.Ble.DataContracts.DeviceLog>();
                    // Each LogInfo becomes one DeviceLog. Queue entries come first and device
                    // entries from this pass last, in the order populateLogDataObject appended
                    // them.
                    foreach (LogInfo logInfo in logData)
                    {
                        Galdarix.Ble.DataContracts.MessageType messageType;
                        // If the stored type name does not parse, messageType keeps the enum
                        // default.
                        Enum.TryParse(logInfo.LogType, out messageType);
                        // RowId is the current maximum plus 1, so the rows come out 1, 2, 3 in
                        // list order.
                        deviceLogs.Add(new Galdarix.Ble.DataContracts.DeviceLog
                        {
                            RowId = deviceLogs.Count > 0 ? deviceLogs.Max(y => y.RowId) + 1 : 1,
                            Date = logInfo.LogDateTime,
                            LogType = messageType,
                            Message = logInfo.Message,
                            MethodName = logInfo.MethodName
                        });
                    }

                    // Most fields are copied from the device-info request, so the two uploads
                    // report the same values. The registration and reader-list times are parsed
                    // back from strings, and UserName joins first and last name with a space.
                    Galdarix.Ble.DataContracts.DeviceLogRequest deviceLogRequest = new Galdarix.Ble.DataContracts.DeviceLogRequest()
                    {
                        AppName = "GaldarixPresence",
                        AppRegistrationTime = Convert.ToDateTime(deviceInformationRequest.AppRegistrationTime),
                        AppVersion = deviceInformationRequest.CardholderDetails.AppLatestVersion,
                        AssignedEnterpriseAndReaders = deviceInformationRequest.AssignedEnterprisesAndReaders,
                        CountryCode = countryDialCode,
                        EmailId = deviceInformationRequest.CardholderDetails.EmailId,
                        DeviceModel = deviceInformationRequest.Device,
                        WhiteListUpdateTime = Convert.ToDateTime(deviceInformationRequest.LastWhiteListUpdate),
                        OSVersion = deviceInformationRequest.OsVersion,
                        DeviceManufacturer = deviceInfo.Manufacturer,
                        IsBluetoothOn = isBluetoothOn,
                        IsLocationServiceOn = deviceInformationRequest.LocationServices.Equals("ON", StringComparison.OrdinalIgnoreCase),
                        LocationPermission = locationType.ToString(),
                        MobileNumber = deviceInformationRequest.CardholderDetails.MobileNumber,
                        DeviceLogs = deviceLogs,
                        BuildingLocations = deviceInformationRequest.BldgLocations,
                        UserName = $"{deviceInformationRequest.CardholderDetails.FirstName} {deviceInformationRequest.CardholderDetails.LastName}"
                    };

                    // A synchronous call inside the task. A null response ends quietly, and a
                    // failed one logs its message.
                    var response = ServiceHelper.DeviceLog(Application.Context, deviceLogRequest);
                    if (response == null)
                        return;
                    if (response?.IsSuccess == false)
                    {
                        DroidUtilities.LogAnalytics("postLogDataToBackend", string.IsNullOrWhiteSpace(response?.Message) ? string.Empty : response?.Message, quabeRa.Model.LogType.Exception);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("postLogDataToBackend", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Joins every stored building number with commas, for example "A1,B2". It gives an empty
        /// string for an empty list and also when the list is null.
        /// </summary>
        string GetAllBuildingLocations()
        {
            if (buildingLocations != null)
            {
                var bldgLocations = buildingLocations.Select(x => x.BuildingNumber);
                return string.Join(",", bldgLocations);
            }
            return string.Empty;
        }

        /// <summary>
        /// The same as GetAllBuildingLocations but with ids, for example "4,9".
        /// </summary>
        string GetAllBuildingIds()
        {
            if (buildingLocations != null)
            {
                var buildingIds = buildingLocations.Select(x => x.BuildingId);
                return string.Join(",", buildingIds);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the nearest building by priority: the beacon-detected id, then the last found
        /// reader, then the stored BuildingIdNearUser, then DefaultBuildingId, then
        /// DefaultBuildingNumber. Returns null when nothing matches or no buildings are stored.
        /// </summary>
        BuildingLocations NearestBuildingDetails()
        {
            if (buildingLocations != null)
            {
                // From Beacon
                if (BuildingIdDetectedNearUser != 0)
                {
                    var buildingDetails = buildingLocations?.FirstOrDefault(a => a.BuildingId == BuildingIdDetectedNearUser);
                    if (buildingDetails != null)
                        return buildingDetails;
                }

                // From Reader connection
                if (DroidBleService.LastFoundReader != null && DroidBleService.LastFoundReader.BuildingId > 0)
                {
                    var buildingDetails = buildingLocations?.FirstOrDefault(a => a.BuildingId == DroidBleService.LastFoundReader.BuildingId);
                    if (buildingDetails != null)
                        return buildingDetails;
                }

                // From LastBuildingId
                int bldgId = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<int>("BuildingIdNearUser");
                if (bldgId != 0)
                {
                    var buildingDetails = buildingLocations.FirstOrDefault(a => a.BuildingId == bldgId);
                    if (buildingDetails != null)
                        return buildingDetails;
                }

                // From DefaultBuildingId
                bldgId = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<int>("DefaultBuildingId");
                if (bldgId != 0)
                {
                    var buildingDetails = buildingLocations.FirstOrDefault(a => a.BuildingId == bldgId);
                    if (buildingDetails != null)
                        return buildingDetails;
                }

                // FromBldgNumber
                string cardholderBldg = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("DefaultBuildingNumber", string.Empty);
                if (!string.IsNullOrWhiteSpace(cardholderBldg))
                {
                    // The building number must match exactly, with case included.
                    var buildingDetails = buildingLocations.FirstOrDefault(a => a.BuildingNumber == cardholderBldg);
                    if (buildingDetails != null)
                        return buildingDetails;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the current location grants to the text sent as AllowLocationAccess, using the
        /// application context.
        /// </summary>
        private string CheckLocationPermission()
        {
            string permissionValue = string.Empty;
            int currentapiVersion = ((int)Android.OS.Build.VERSION.SdkInt);
            // Up to API 28 there is no separate background permission, so only fine location
            // decides "Yes" or "No".
            if (currentapiVersion <= (int)Android.OS.BuildVersionCodes.P)
            {
                permissionValue = ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted ? "Yes" : "No";
            }
            else
            {
                // Background is checked first. A background grant reports "Allow all the time"
                // whatever the other grants are.
                if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.AccessBackgroundLocation) == Android.Content.PM.Permission.Granted)
                    permissionValue = "Allow all the time";
                else if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted || ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                    permissionValue = "Allow only while using the app";
                else
                    permissionValue = "No";
            }
            return permissionValue;
        }

        /// <summary>
        /// Posts to the UI thread because ContactDetails calls it from a background task. Only the
        /// phone row is set back to Visible here, while the mail row keeps any earlier Gone. The
        /// phone text is not changed, so the button keeps its CALL caption.
        /// </summary>
        void ShowHideLayout(string contactEmail, string contactPhone)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    // An empty e-mail or phone hides its row. A non-empty e-mail also replaces the
                    // displayed text.
                    if (string.IsNullOrWhiteSpace(contactEmail))
                        _rLayoutMail.Visibility = ViewStates.Gone;
                    else
                    {
                        _txtEMail.Text = contactEmail;
                    }

                    if (string.IsNullOrWhiteSpace(contactPhone))
                        _rLayoutPhone.Visibility = ViewStates.Gone;
                    else
                    {
                        _rLayoutPhone.Visibility = ViewStates.Visible;
                    }

                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ShowHideLayout", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Shows the cached contacts at once, then refreshes them from the backend after a network
        /// and reachability check. A suspended account gets an alert and both actions are disabled.
        /// A success updates the rows, re-enables the taps and caches the new values. It is async
        /// void, and the loader is hidden in the finally blocks.
        /// </summary>
        async void ContactDetails()
        {
            try
            {
                PerpetualEngine.Storage.SimpleStorage.SetContext(Application.Context);
                ContactEmail = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ContactEmailId", string.Empty);
                ContactPhone = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ContactPhone", string.Empty);
                // The cached values are shown before any network check, so the screen is filled
                // even when offline.
                ShowHideLayout(ContactEmail, ContactPhone);
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    Activity.RunOnUiThread(() =>
                    {
                        // When offline, only an alert is shown and the cached values stay. The
                        // outer finally still hides any dialog.
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.Contact), "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.");
                    });
                    return;
                }
                // The loader is shown only when nothing is cached. With a cached address, the
                // cached values stay visible during the refresh.
                if (string.IsNullOrWhiteSpace(ContactEmail))
                {
                    // The 10-second timeout limits how long the loader stays up if the fetch
                    // hangs.
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10));
                }
                bool isSiteReachable = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!isSiteReachable)
                {
                    // Hides the loader before the alert, since the loader may have been shown
                    // above.
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.Contact), GetString(Resource.String.SomethingWentWrong));
                    });
                    return;
                }
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // A synchronous backend call, made on a pool thread so the UI stays
                        // responsive.
                        var response = ServiceHelper.ContactDetails(Application.Context);
                        // Activity is null once the fragment is detached during the call. The
                        // response is then dropped.
                        if (Activity == null || response == null)
                            return;
                        // Checked before IsSuccess, so a suspended response is handled even when
                        // it also reports success.
                        if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.Contact), !string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.");
                                // Both actions are disabled, so a suspended user cannot start an
                                // upload from this screen.
                                _txtEMail.Clickable = false;
                                _txtPhone.Clickable = false;
                            });
                            return;
                        }
                        if (response.IsSuccess == true)
                        {
                            // Missing values become empty strings. ShowHideLayout then hides the
                            // row, and the empty value is cached.
                            string contactEmail = string.IsNullOrWhiteSpace(response.Data?.EmailId) ? string.Empty : response.Data?.EmailId;
                            string contactPhone = string.IsNullOrWhiteSpace(response.Data?.MobileNumber) ? string.Empty : response.Data?.MobileNumber;
                            ShowHideLayout(contactEmail, contactPhone);
                            // Re-enables the taps in case an earlier suspended response disabled
                            // them.
                            _txtEMail.Clickable = true;
                            _txtPhone.Clickable = true;
                            // Cached only after a successful response, so a failed fetch keeps the
                            // earlier values.
                            PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("ContactEmailId", contactEmail);
                            PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Put("ContactPhone", contactPhone);
                        }
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ContactDetails", ex.Message, LogType.Exception);
                    }
                    finally
                    {
                        // Runs even on an early return, so the loader is hidden. The outer finally
                        // hides the dialog again.
                        DroidUtilities.HideCurrentDialog(Activity);
                    }
                });

            }
            catch (Exception e1)
            {
                // Failures outside the task are logged as Info, while failures inside it are
                // logged as Exception.
                DroidUtilities.LogAnalytics("ContactDetails", e1.Message, LogType.Info);
            }
            finally
            {
                DroidUtilities.HideCurrentDialog(Activity);
            }
        }

        /// <summary>
        /// Fills logData for one report. It first collects fresh device entries, then copies the
        /// BLE service's log queue, loading it from storage when it is null, and then appends the
        /// device entries. A failure leaves logData as it was and resets the flag.
        /// </summary>
        private void populateLogDataObject()
        {
            try
            {
                // Device info is collected first so deviceData is filled before it is appended.
                addDeviceInfoInLog();
                // IsWritingLog is true while the shared log queue is copied.
                IsWritingLog = true;
                if (DroidBleService.logQueue == null)
                    DroidBleService.logQueue = PerpetualEngine.Storage.SimpleStorage.EditGroup("MkMobileStorage").Get<FixedSizedQueue<LogInfo>>("Log", new FixedSizedQueue<LogInfo>(500));
                // A copy of the queue is taken, so appending device entries does not change the
                // queue itself.
                logData = DroidBleService.logQueue == null ? new FixedSizedQueue<LogInfo>(500).ToList<LogInfo>() : DroidBleService.logQueue.ToList<LogInfo>();
                // Device entries are appended after the queue entries, so they appear last in both
                // the PDF and the upload.
                logData.AddRange(deviceData);
                IsWritingLog = false;
            }
            catch (Exception ex)
            {
                // Reset in the catch as well, so a failed copy does not leave the flag set.
                IsWritingLog = false;
                DroidUtilities.LogAnalytics("populateLogDataObject", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Writes logData as a five-column striped table to an encrypted PDF at a fixed private
        /// path. The PDF is built in memory first and only the encrypted copy is saved. With no
        /// entries it returns before touching the file. Other failures are logged as Info.
        /// </summary>
        void GeneratePDF()
        {
            if (logData == null || !logData.Any())
            {
                DroidUtilities.LogAnalytics("GeneratePDF", "logData is null", LogType.Info);
                return;
            }
            // Letter size with 3-point margins on three sides and no bottom margin.
            Document pdfDoc = new Document(PageSize.Letter, 3f, 3f, 3f, 0f);
            // Five columns that match the header cells below.
            PdfPTable table = new PdfPTable(5) { WidthPercentage = 100 };

            float headerTextSize = 12;
            float TextSize = 10;
            //Create Font Object   
            Font HeadingFont = FontFactory.GetFont(FontFactory.TIMES_BOLD, headerTextSize);
            // Both fonts use headerTextSize (12). TextSize (10) is passed as each Phrase's first
            // argument, which is its leading, the line spacing.
            Font TextFont = FontFactory.GetFont(FontFactory.TIMES, headerTextSize);
            // A light grey for the even rows.
            iTextSharp.text.Color color = new iTextSharp.text.Color(242, 242, 242);
            table.AddCell(new PdfPCell(new Phrase((TextSize), "RowId", HeadingFont)) { HorizontalAlignment = Element.ALIGN_CENTER });
            table.AddCell(new PdfPCell(new Phrase((TextSize), "MesageType", HeadingFont)) { HorizontalAlignment = Element.ALIGN_CENTER });
            table.AddCell(new PdfPCell(new Phrase((TextSize), "MethodName", HeadingFont)) { HorizontalAlignment = Element.ALIGN_CENTER });
            table.AddCell(new PdfPCell(new Phrase((TextSize), "Message", HeadingFont)) { HorizontalAlignment = Element.ALIGN_CENTER });
            table.AddCell(new PdfPCell(new Phrase((TextSize), "Date", HeadingFont)) { HorizontalAlignment = Element.ALIGN_CENTER });

            // Relative column widths. Message gets 6 of 12.1 parts, about half the page.
            table.SetWidths(new float[] { .6f, 1f, 2f, 6f, 2.5f });
            int count = 0;
            try
            {
                // Cells are added in row order, five per entry, so every entry fills exactly one
                // table row.
                foreach (LogInfo item in logData)
                {
                    count = count + 1;
                    // Even rows get a light grey background for striping. Numbering starts at 1.
                    if (count % 2 == 0)
                    {
                        table.AddCell(new PdfPCell(new Phrase((TextSize), count.ToString(), TextFont)) { BackgroundColor = color });
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.LogType, TextFont)) { BackgroundColor = color });
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.MethodName, TextFont)) { BackgroundColor = color });
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.Message, TextFont)) { BackgroundColor = color });
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.LogTime, TextFont)) { BackgroundColor = color });
                    }
                    else
                    {
                        table.AddCell(new PdfPCell(new Phrase((TextSize), count.ToString(), TextFont)));
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.LogType, TextFont)));
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.MethodName, TextFont)));
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.Message, TextFont)));
                        table.AddCell(new PdfPCell(new Phrase((TextSize), item.LogTime, TextFont)));
                    }
                }
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Binds the document to the memory stream. Content is only complete after
                    // Close.
                    PdfWriter writer = PdfWriter.GetInstance(pdfDoc, memoryStream);
                    pdfDoc.Open();
                    pdfDoc.Add(table);
                    pdfDoc.Close();
                    // The bytes are taken after Close so the stream holds the finished PDF.
                    byte[] bytes = memoryStream.ToArray();
                    memoryStream.Close();
                    // The same path the mail handler turns into the attachment URI.
                    string filepath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "KPLogs.pdf");
                    Java.IO.File file = new Java.IO.File(filepath);
                    // Removes the previous report so an older file cannot be attached.
                    if (file.Exists())
                    {
                        file.Delete();
                    }
                    // PdfReader reads the finished PDF from these bytes, and PdfEncryptor writes
                    // the encrypted version into the file stream.
                    using (MemoryStream msInput = new MemoryStream(bytes))
                    {
                        using (FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            // The unencrypted PDF exists only in memory. Only the encrypted copy
                            // is written to disk, with screen readers as the only allowed
                            // permission.
                            PdfEncryptor.Encrypt(new PdfReader(msInput), fs, true, "PDF_PASSWORD_PLACEHOLDER", "PDF_PASSWORD_PLACEHOLDER", PdfWriter.ALLOW_SCREENREADERS);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CreatePDF", ex.Message, LogType.Info);
            }
        }

        /// <summary>
        /// Registers the fused-location callback with the request from CreateLocationRequest. Both
        /// the check and the flag update run on the main thread, so repeated calls register once.
        /// </summary>
        public void StartLocationUpdates()
        {
            // Requests are made on the main looper, whatever thread calls this method.
            new Handler(Looper.MainLooper).Post(() => {
                try
                {
                    // The flag keeps callbacks from being registered twice. Posting to the main
                    // looper keeps flag changes on one thread.
                    if (!isRequestingLocationUpdates && mLocationRequest != null)
                    {
                        // Not awaited, and the flag is set right after the call is made.
                        fusedLocationProviderClient?.RequestLocationUpdatesAsync(mLocationRequest, fusedLocationProviderCallback, null);

                        isRequestingLocationUpdates = true;
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("startLocationUpdates", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Removes the callback when this fragment started updates, otherwise does nothing. It is
        /// posted to the main looper like the start, so both see the same flag.
        /// </summary>
        protected void stopLocationUpdates()
        {
            new Handler(Looper.MainLooper).Post(() => {
                try
                {
                    // Removal runs only when updates were started here.
                    if (isRequestingLocationUpdates)
                    {
                        // Not awaited. The flag is cleared as soon as removal has been requested.
                        fusedLocationProviderClient?.RemoveLocationUpdatesAsync(fusedLocationProviderCallback);

                        isRequestingLocationUpdates = false;
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ContactFrgment:stopLocationUpdates()", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// Hides the soft keyboard half a second after it is called, on the main thread. Errors,
        /// including a detached fragment, go to logcat.
        /// </summary>
        public void DismissKeyboard()
        {
            // The 500 ms delay lets the screen settle before the keyboard is hidden.
            new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() => {
                try
                {
                    // Activity is read when the delayed action runs, not when it is scheduled.
                    var view = Activity.CurrentFocus;
                    if (view == null)
                    {
                        // With no focused view, a throwaway view is used, so the hide call still
                        // has a view to act on.
                        view = new View(Activity);
                    }
                    if (view != null)
                    {
                        var manager = (Android.Views.InputMethods.InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
                        // Focus is cleared first, so the focused field does not reopen the
                        // keyboard.
                        view.ClearFocus();
                        manager.HideSoftInputFromWindow(view.WindowToken, 0);
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("ContactFragment", "---DismissKeyboard---" + ex.Message);
                }
            }), 500);
        }

        /// <summary>
        /// Receives fixes from the fused-location callback. It stores the coordinates, stops
        /// updates once a non-zero fix arrives, and records the first nearby building. For example,
        /// a fix at 40.1, -3.7 stops updates, and when the nearby ids are [12, 5], building 12 is
        /// chosen.
        /// </summary>
        public void OnLocationUpdate(Location location)
        {
            try
            {
                if (location != null)
                {
                    lat = location.Latitude;
                    lon = location.Longitude;
                    // A fix of exactly 0,0 is treated as no fix, so updates continue until a
                    // non-zero position arrives.
                    if (lat != 0 && lon != 0)
                    {
                        stopLocationUpdates();
                    }
                    // Runs for every non-null fix, including 0,0, using the stored building list.
                    var tempList = DroidUtilities.GetBldgIsnearUserCurrentLocaton(lat, lon, buildingLocations);

                    if (tempList != null && tempList.Any())
                    {
                        // The first building near the user wins. BuildingIdDetectedNearUser takes
                        // top priority in NearestBuildingDetails.
                        BuildingIdDetectedNearUser = tempList?.FirstOrDefault() ?? 0;
                        // Null when the chosen id is not in buildingLocations or the list is null.
                        BuildingNumbersNearUser = buildingLocations?.FirstOrDefault(a => a.BuildingId == BuildingIdDetectedNearUser)?.BuildingNumber;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and the earlier coordinates and building are kept.
                DroidUtilities.LogAnalytics("ContactFragment-LocationUpdate", ex.Message, LogType.Exception);
            }
        }

    }
}
