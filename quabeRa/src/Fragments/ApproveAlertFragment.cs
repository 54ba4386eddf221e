/*
 * Shows a pending emergency to an approving user and lets them send a message that moves it to the
 * Resolving status. The constructor supplies the initiator details, the emergency Guid and an
 * optional bitmap. OnCreateView binds the views, fills them from those details, starts fetching a
 * stock message for the emergency type and sets the toolbar title. The fetched text prefills the
 * message box, and each text change decides whether the send button is enabled. Pressing the
 * button checks the locally stored emergency, builds an EmergencyRequest from stored user, card
 * and BLE beacon values, and posts it off the UI thread; the response decides whether the user
 * goes to ActiveShooterActivity, is sent back to MainActivity with an alert, or the stored
 * emergency is reset. Both network paths share the loading dialog, the "MkMobileStorage" storage
 * group and the fragment's Activity for UI-thread work.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using AndroidX.Fragment.App;
using Xamarin.Essentials;
using Galdarix.Ble.DataContracts;
using Square.Picasso;
using System.Timers;
using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;

namespace quabeRa.Fragments
{
    /// <summary>
    /// The host activity must be an EmergencyReportApproval whenever initiator details are present,
    /// because SetHeaderText casts Activity to that type; ViewImg_Click also uses that class's
    /// static popup views.
    /// </summary>
    public class ApproveAlertFragment : AndroidX.Fragment.App.Fragment
    {
        private TextView txtApproveAlert;
        private TextView lblInitator;
        private TextView txtInitatorMsg;
        private TextView txtMessageText;
        private ImageView imgEmergencyImage;
        private EditText editOthers;
        private Button btnAlertAuthoritiesOthers;
        /// <summary>
        /// Bounds passed to BitmapTransform for the downloaded image; they also feed size below.
        /// </summary>
        private static int MAX_WIDTH = 300;
        private static int MAX_HEIGHT = 300;
        /// <summary>
        /// Bitmap handed in by the constructor. It is shown before any Picasso download replaces
        /// it, and only when it is non-null with a positive ByteCount.
        /// </summary>
        private Bitmap emergencyImageBitMap;
        private RelativeLayout rlMessageInitiator;
        /// <summary>
        /// Null after the parameterless constructor, which makes SetHeaderText, SetEmergencyData
        /// and AlertEveryOne return early and hides the additional-info block.
        /// </summary>
        private EmergencyInitiatorDetailsResponse emergencyInitiatorDetailsResponse = null;
        /// <summary>
        /// Set from the message lookup on the UI thread and read there only, to pick the text
        /// matching the emergency type.
        /// </summary>
        private EmergencyMessageResponse emergencyMessageResponse = null;
        /// <summary>
        /// Forwarded unchanged as EcGuid in the approval request.
        /// </summary>
        private Guid ecGuid;
        private RelativeLayout MainLayout;
        /// <summary>
        /// Side of the square Picasso resizes to: with 300 and 300 this is ceil(sqrt(90000)) = 300,
        /// so the image is fitted inside 300 by 300.
        /// </summary>
        int size = (int)Math.Ceiling(Math.Sqrt(MAX_WIDTH * MAX_HEIGHT));

        /// <summary>
        /// Android recreates fragments through this constructor, so after such a recreation every
        /// field set by the other constructor keeps its default (null references, empty Guid).
        /// </summary>
        public ApproveAlertFragment()
        {
        }

        /// <summary>
        /// The caller passes the initiator's details, the emergency's Guid and an optional
        /// already-decoded image.
        /// </summary>
        public ApproveAlertFragment(EmergencyInitiatorDetailsResponse emergencyInitiatorDetailsResponse, Guid ecGuid, Bitmap emergencyImageBitmap)
        {
            this.emergencyInitiatorDetailsResponse = emergencyInitiatorDetailsResponse;
            this.emergencyImageBitMap = emergencyImageBitmap;
            this.ecGuid = ecGuid;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Order matters: InitializeControls must run first because BindEvent, SetEmergencyData and
        /// GetEmergencyMessage use the fields it assigns. GetEmergencyMessage is not awaited, so
        /// the view is returned while the lookup continues and later writes into editOthers.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.approve_alert, container, false);

            MainActivity.SetLightBg(false);
            InitializeControls(view);
            BindEvent();
            SetEmergencyData();
            GetEmergencyMessage();
            SetHeaderText();
            return view;
        }

        /// <summary>
        /// Leaves the toolbar untouched when no initiator details exist; otherwise it sets the icon
        /// and chooses the title from the drill-mode flag in DroidUtilities.
        /// </summary>
        private void SetHeaderText()
        {
            if (emergencyInitiatorDetailsResponse == null)
            {
                return;
            }
            EmergencyReportApproval.SetEmergencyToolbarIcon(2);
            if (DroidUtilities.CheckForDrillMode())
            {
                ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
            }
            else
            {
                ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Approve Alert";
            }
        }

        /// <summary>
        /// True only when initiator details exist and the type is not Relocated; InitializeControls
        /// uses it to show or hide rlMessageInitiator.
        /// </summary>
        public bool IsVisibleAditionalInfoBlock
        {
            get
            {
                if (emergencyInitiatorDetailsResponse == null)
                {
                    return false;
                }
                if (emergencyInitiatorDetailsResponse.EmergencyType == Galdarix.Ble.DataContracts.EmergencyType.Relocated)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Caches every view reference the other methods use. It then runs ToggleButton once, so
        /// the button matches the initial text before any TextChanged event fires.
        /// </summary>
        private void InitializeControls(View view)
        {
            // AdjustPan pans the window so the focused text box stays visible when the soft
            // keyboard opens, instead of resizing the layout.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
            txtApproveAlert = view.FindViewById<TextView>(Resource.Id.approve_alert_textview);
            lblInitator = view.FindViewById<TextView>(Resource.Id.info_alert_textview);
            txtInitatorMsg = view.FindViewById<TextView>(Resource.Id.initiator_details_textview);
            txtMessageText = view.FindViewById<TextView>(Resource.Id.others_textview);
            txtMessageText.SetRawInputType(Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword);
            imgEmergencyImage = view.FindViewById<ImageView>(Resource.Id.imgEmergency);
            editOthers = view.FindViewById<EditText>(Resource.Id.attack_edittext);
            btnAlertAuthoritiesOthers = view.FindViewById<Button>(Resource.Id.btnAlertAuthorities);
            rlMessageInitiator = view.FindViewById<RelativeLayout>(Resource.Id.rlMessageInitiator);
            MainLayout = view.FindViewById<RelativeLayout>(Resource.Id.mainLayout3);
            ToggleButton();
            // Subscribed after the first ToggleButton call. Later writes from code, such as the
            // prefilled message from GetEmergencyMessage, also raise this event and can enable the
            // button.
            editOthers.TextChanged += EditOthers_TextChanged;
            if (!IsVisibleAditionalInfoBlock)
            {
                rlMessageInitiator.Visibility = ViewStates.Gone;
            }
            else
            {
                rlMessageInitiator.Visibility = ViewStates.Visible;
            }
            SetViewTypeFace();
        }

        /// <summary>
        /// Heavy weight for the label and the button, medium for the other text views.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtApproveAlert);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, lblInitator);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtInitatorMsg);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, txtMessageText);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, editOthers);
            DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, btnAlertAuthoritiesOthers);
        }

        private void EditOthers_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            ToggleButton();
        }

        /// <summary>
        /// Disables and greys the button for empty or whitespace-only text. For example, "   "
        /// trims to "" and is rejected, while " help " enables the button with the blue background.
        /// Clickable and Enabled are always set together.
        /// </summary>
        private void ToggleButton()
        {
            if (editOthers.Text.Length == 0 || editOthers.Text.Trim() == "")
            {
                btnAlertAuthoritiesOthers.Clickable = false;
                btnAlertAuthoritiesOthers.Enabled = false;
                btnAlertAuthoritiesOthers.SetBackgroundResource(Resource.Drawable.selector_grey_rounded_button);
            }
            else
            {
                btnAlertAuthoritiesOthers.Clickable = true;
                btnAlertAuthoritiesOthers.Enabled = true;
                btnAlertAuthoritiesOthers.SetBackgroundResource(Resource.Drawable.selector_blue_rounded_button);
            }
        }

        /// <summary>
        /// AlertEveryOne catches its own exceptions; the click handler does not wait for the Task
        /// it returns.
        /// </summary>
        private void BindEvent()
        {
            btnAlertAuthoritiesOthers.Click += (a, b) => AlertEveryOne();
        }

        /// <summary>
        /// Fetches the per-building emergency message templates and prefills editOthers with the
        /// one whose EmergencyType matches the initiator's. The network and reachability checks
        /// show an alert instead of fetching. The request runs in a StartNew task, and UI changes
        /// are marshalled back with RunOnUiThread.
        /// </summary>
        private async Task GetEmergencyMessage()
        {
            try
            {
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    // Hides any loading dialog already shown before reporting no network; the same
                    // pair of calls guards each early exit.
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), GetString(Resource.String.app_alert_no_network)));
                    return;
                }

                if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), GetString(Resource.String.app_alert_no_network)));
                    return;
                }
                else
                {
                    // Loading dialog with a 5-second timespan. Each path inside the task below
                    // hides it again, whether the stored emergency is missing or the post has
                    // returned.
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(5), null);
                    await Task.Factory.StartNew(() =>
                    {
                        // EnterpriseId falls back to 0, and EmergencyDetails is null when nothing
                        // was stored, which stops the lookup.
                        int EnterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
                        Model.EmergencyDetails objEMC = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.EmergencyDetails>("EmergencyDetails", null);
                        if (objEMC == null)
                        {
                            DroidUtilities.HideCurrentDialog(Activity);
                            return;
                        }
                        // The templates are requested for the building of the stored emergency,
                        // not the user's default building.
                        EmergencyMessageRequest msgReq = new EmergencyMessageRequest()
                        {
                            BuildingId = objEMC.BuildingId,
                            EnterpriseId = EnterpriseId
                        };

                        // Returns the response directly, so this task thread waits for the post to
                        // finish.
                        ServiceResponse<EmergencyMessageResponse> response = ServiceHelper.PostEmergencyMessage(Android.App.Application.Context, msgReq, null);

                        DroidUtilities.HideCurrentDialog(Activity);

                        // A null or unsuccessful response leaves the box unchanged, with nothing
                        // shown to the user.
                        if (response != null && response.IsSuccess)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    emergencyMessageResponse = response.Data;
                                    if (emergencyMessageResponse != null && emergencyMessageResponse.EmergencyMessage != null)
                                    {
                                        // List.Find returns the first entry with a matching
                                        // EmergencyType, or null, in which case the box keeps its
                                        // current text. A null initiator response throws here and
                                        // is logged by the catch below.
                                        var EMCMessageText = emergencyMessageResponse.EmergencyMessage.Find(x => x.EmergencyType == emergencyInitiatorDetailsResponse.EmergencyType);
                                        if (EMCMessageText != null)
                                        {
                                            editOthers.Text = EMCMessageText.Body;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics("GetEmergencyMessage", ex.Message, Model.LogType.Exception);
                                }
                            });
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Outer failures are logged as a fixed prefix, the current UTC time, the exception
                // message and the stack trace, joined without separators.
                System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                strBuilder.Append("power outage sent error with date: " + DateTime.UtcNow.ToString());
                strBuilder.Append(ex.Message);
                strBuilder.Append(ex.StackTrace);
                DroidUtilities.LogAnalytics("GetEmergencyMessage", strBuilder.ToString(), Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Shows the initiator's additional info. For types other than Relocated and
        /// DrillImminentDanger it also sets up the image: the passed-in bitmap is shown first, then
        /// Picasso loads EmergencyImage as a URL into the same view.
        /// </summary>
        private void SetEmergencyData()
        {
            try
            {
                if (emergencyInitiatorDetailsResponse != null)
                {
                    txtInitatorMsg.Text = emergencyInitiatorDetailsResponse.AdditionalInfo;
                    // For these two types the image view keeps its layout-defined state and gets
                    // no click handler.
                    if (emergencyInitiatorDetailsResponse.EmergencyType == Galdarix.Ble.DataContracts.EmergencyType.Relocated || emergencyInitiatorDetailsResponse.EmergencyType == Galdarix.Ble.DataContracts.EmergencyType.DrillImminentDanger)
                    {
                        return;
                    }
                    // With no URL the image view is hidden, so a passed-in bitmap set just below
                    // stays hidden too.
                    if (string.IsNullOrWhiteSpace(emergencyInitiatorDetailsResponse.EmergencyImage))
                    {
                        imgEmergencyImage.Visibility = ViewStates.Gone;
                    }

                    if (this.emergencyImageBitMap != null && this.emergencyImageBitMap.ByteCount > 0)
                    {
                        this.imgEmergencyImage.SetImageBitmap(this.emergencyImageBitMap);
                    }

                    if (!(string.IsNullOrWhiteSpace(emergencyInitiatorDetailsResponse.EmergencyImage)))
                    {
                        // The field still holds the view, so TryGetTarget succeeds here; the
                        // handler captures imgEmergency and passes it to ViewImg_Click.
                        WeakReference<ImageView> wimgEmergency = new WeakReference<ImageView>(imgEmergencyImage);
                        if (wimgEmergency.TryGetTarget(out ImageView imgEmergency))
                        {
                            imgEmergency.Click += (s, e) => ViewImg_Click(s, e, imgEmergency);
                            // Picasso loads asynchronously and replaces the bitmap when the
                            // download completes. BitmapTransform receives the 300 by 300 bounds,
                            // and Resize with CenterInside fits the result within size by size
                            // without cropping.
                            Picasso.With(Android.App.Application.Context)
                                 .Load(emergencyInitiatorDetailsResponse.EmergencyImage)
                                 .Transform(new BitmapTransform(MAX_WIDTH, MAX_HEIGHT))
                                 .Resize(size, size)
                                 .CenterInside()
                                 .Into(imgEmergency);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("SetEmergencyData", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Opens the popup owned by EmergencyReportApproval with the bitmap the tapped view
        /// currently shows. A view with no drawable yet, such as before the download finishes when
        /// no bitmap was passed in, ignores the tap.
        /// </summary>
        private void ViewImg_Click(object sender, System.EventArgs e, ImageView parms)
        {
            try
            {
                if (parms.Drawable == null)
                {
                    return;
                }
                // The fragment's main layout is hidden so that only the popup is visible.
                MainLayout.Visibility = ViewStates.Gone;
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        // The cast throws when the drawable is not a BitmapDrawable; the inner
                        // catch logs it.
                        BitmapDrawable bitmapDrawable = (BitmapDrawable)parms.Drawable;
                        Bitmap bitmap = bitmapDrawable.Bitmap;
                        EmergencyReportApproval.ImgPopUpView.SetImageBitmap(bitmap);
                        EmergencyReportApproval.RlEmergencyImageMainLayout.Visibility = ViewStates.Visible;
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ViewImg_Click", ex.Message, Model.LogType.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ViewImg_Click", ex.Message, Model.LogType.Exception);
            }
        }

        /// <summary>
        /// Returns true so it can be passed as the completion callback to ShowAlertBox. It starts
        /// MainActivity from the application context.
        /// </summary>
        private bool StartMainActivity()
        {
            DroidUtilities.StartActivity(Android.App.Application.Context, typeof(Activities.MainActivity));
            return true;
        }

        /// <summary>
        /// Opens ActiveShooterActivity once the emergency is in the Resolving status; returns true
        /// like StartMainActivity.
        /// </summary>
        private bool StartActiveShooterActivity()
        {
            DroidUtilities.StartActivity(Android.App.Application.Context, typeof(ActiveShooterActivity));
            return true;
        }

        /// <summary>
        /// Sends the approval. It first refuses to resend when the stored emergency already has a
        /// nonzero status, then checks connectivity, reads the stored values on the calling thread
        /// and posts the request from a background task. Only a successful response with Resolving
        /// status updates the stored emergency.
        /// </summary>
        private async Task AlertEveryOne()
        {
            try
            {
                {
                    if (emergencyInitiatorDetailsResponse == null)
                    {
                        return;
                    }
                    Model.EmergencyDetails objEMC = SimpleStorage.EditGroup("MkMobileStorage").Get<Model.EmergencyDetails>("EmergencyDetails", null);
                    // A stored emergency with a nonzero status means action was already taken.
                    // Resolving goes straight to ActiveShooterActivity; any other status shows an
                    // alert whose callback opens MainActivity. In both cases no request is sent.
                    if (objEMC != null && objEMC.EcGuid != null && objEMC.EmergencyStatus != 0)
                    {
                        if (objEMC.EmergencyStatus == (int)Galdarix.Ble.DataContracts.EmergencyStatus.Resolving)
                        {
                            StartActiveShooterActivity();
                        }
                        else
                        {
                            Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), "Action has been already taken for this request", StartMainActivity));
                        }
                        return;
                    }
                    // 10-second loading dialog, hidden before each early return below and again
                    // after the post completes.
                    DroidUtilities.ShowLoading(Activity, TimeSpan.FromSeconds(10), null);

                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), GetString(Resource.String.app_alert_no_network)));
                        return;
                    }

                    if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                    {
                        DroidUtilities.HideCurrentDialog(Activity);
                        Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), GetString(Resource.String.app_alert_no_network)));
                        return;
                    }
                    // Storage is bound to the application context before the reads. Each missing
                    // key falls back to an empty string, 0 or false, and that value is sent as it
                    // is.
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    string FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserFirstName", string.Empty);
                    string BuildingNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("BuildingNumber", string.Empty);
                    int buildingId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("DefaultBuildingId", 0);
                    string LastName = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("UserLastName", string.Empty);
                    int InstId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("InstId", 0);
                    string ExternalNumber = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("ExternalNumber", string.Empty);
                    string CardID = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CardID", string.Empty);
                    string VirtualCard = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("VirtualCard", string.Empty);
                    // Minutes to add to local time to get UTC, so the sign is the opposite of the
                    // usual offset: UTC+5:30 gives 330 and is sent as -330, and UTC-4 gives -240
                    // and is sent as 240.
                    int offset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalMinutes * (-1); //in minutes
                    // Mobile number and email come from the separate "MobileNumber" storage group.
                    string mobileNo = SimpleStorage.EditGroup("MobileNumber").Get<string>("MobileNumber", string.Empty);
                    string emailId = SimpleStorage.EditGroup("MobileNumber").Get<string>("EmailId", string.Empty);
                    int enterpriseId = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("EnterpriseId", 0);
                    bool IsIc = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsIC", false);

                    // Beacon readings are copied before the task starts, so the request carries
                    // the values seen at the time of the tap.
                    var major = DroidBleService.Major;
                    var minor = DroidBleService.Minor;
                    var rssi = DroidBleService.RssiValue;

                    await Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CardDetails card = new CardDetails()
                            {
                                CardID = CardID,
                                ExternalNumber = ExternalNumber,
                                VirtualCard = VirtualCard
                            };

                            CardholderDetails cardholder = new CardholderDetails()
                            {
                                FirstName = FirstName,
                                LastName = LastName,
                                CardholderInstId = InstId,
                                BuildingNumber = BuildingNumber,
                                BuildingId = buildingId,
                                IsIc = IsIc,
                                MobileNumber = mobileNo,
                                EmailId = emailId
                            };

                            // The message is always sent as Resolving and never as a drill. The
                            // user's edited text is trimmed, and an empty box becomes
                            // string.Empty. BuildingId comes from the stored emergency when one
                            // exists, so the request targets the building where the emergency was
                            // reported; otherwise DefaultBuildingId is used.
                            EmergencyRequest request = new EmergencyRequest()
                            {
                                EcGuid = ecGuid,
                                CardDetails = card,
                                CardholderDetails = cardholder,
                                EnterpriseId = enterpriseId,
                                BuildingId = objEMC != null ? objEMC.BuildingId : buildingId,
                                EmergencyStatus = Galdarix.Ble.DataContracts.EmergencyStatus.Resolving,
                                DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                EntryLockoutCode = EntryLockoutCode.Unknown,
                                IsDrillMode = false,
                                Major = major,
                                Minor = minor,
                                Rssi = rssi,
                                TimezoneOffset = offset,
                                AdditionalInfo = !string.IsNullOrEmpty(editOthers.Text) ? editOthers.Text.Trim() : string.Empty,
                                EmergencyType = emergencyInitiatorDetailsResponse.EmergencyType
                            };

                            // This call blocks the task thread; the dialog is hidden right after
                            // it returns, whatever the outcome.
                            ServiceResponse<EmergencyResponse> response = ServiceHelper.Emergency(Android.App.Application.Context, request);

                            DroidUtilities.HideCurrentDialog(Activity);

                            // A null response ends here without an alert.
                            if (response == null)
                            {
                                return;
                            }
                            else if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                            {
                                // Suspended or deactivated accounts get the server's message, or a
                                // fixed text when that message is empty, and are not navigated
                                // anywhere.
                                Activity.RunOnUiThread(() =>
                                {
                                    DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), string.IsNullOrEmpty(response.Message) ? "Your account is no longer active, please contact your authorizer for more information." : response.Message);
                                });
                                return;
                            }
                            else if (response.IsSuccess && response.Data != null)
                            {
                                // Stores the response data through DroidUtilities before branching
                                // on the returned status; statuses other than Resolving and
                                // Escalated end here with nothing more shown.
                                DroidUtilities.SetEmergencyResponceData(Activity, response,"");

                                if (response.Data.Status == Galdarix.Ble.DataContracts.EmergencyStatus.Resolving)
                                {
                                    // The stored emergency is updated only when it existed at tap
                                    // time. Its status becomes Resolving, which sends a later tap
                                    // down the early Resolving branch without a new request.
                                    if (objEMC != null)
                                    {
                                        objEMC.AdditionalInfo = request.AdditionalInfo;
                                        objEMC.EmergencyStatus = (int)request.EmergencyStatus;
                                        SimpleStorage.EditGroup("MkMobileStorage").Put<Model.EmergencyDetails>("EmergencyDetails", objEMC);
                                    }
                                    StartActiveShooterActivity();
                                }
                                else if (response.Data.Status == Galdarix.Ble.DataContracts.EmergencyStatus.Escalated)
                                {
                                    // Escalated is treated as already handled: the user is told,
                                    // and the alert callback sends them to MainActivity.
                                    DroidUtilities.SetEmergencyResponceData(Activity, response,"");
                                    Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), "Action has been already taken for this request", StartMainActivity));
                                }
                            }
                            else if (!response.IsSuccess)
                            {
                                // Only these two exact server messages reset storage. The string
                                // comparison is ordinal and case-sensitive, and a null Message
                                // throws and is logged by the catch below. Other failures show
                                // nothing.
                                if (response.Message.Equals("Emergency Communication has been restored.") || response.Message.Equals("Emergency Communication has been Rejected."))
                                {
                                    // Storage receives a new default EmergencyDetails in place of
                                    // the old one, so later reads no longer return the previous
                                    // emergency's data.
                                    SimpleStorage.EditGroup("MkMobileStorage").Put<Model.EmergencyDetails>("EmergencyDetails", new Model.EmergencyDetails());
                                    Activity.RunOnUiThread(() => DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.server_not_responding), "Action has been already taken for this request", StartMainActivity));
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Failures inside the task are only logged; if the post had already
                            // returned, the dialog is already hidden.
                            DroidUtilities.LogAnalytics("AlertEveryOne-Thread", ex.Message, Model.LogType.Exception);
                        }
                    });                    
                }
            }
            catch (Exception ex)
            {
                // Outer failures also hide the loading dialog, since the exception may come after
                // ShowLoading.
                DroidUtilities.HideCurrentDialog(Activity);
                DroidUtilities.LogAnalytics("AlertEveryOne", ex.Message, Model.LogType.Exception);
            }
        }
    }
}
