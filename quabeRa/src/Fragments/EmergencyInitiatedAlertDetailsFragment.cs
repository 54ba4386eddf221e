/*
 * Shows an emergency alert that someone else started, with their name, time, address and optional
 * extra info and image, and lets the user approve it, reject it, or call or text the initiator.
 * The fragment is given an EmergencyDetails; OnCreateView first checks the stored emergency
 * status, then binds the views and, when the type is known, labels the header. OnResume fetches
 * the initiator details from the service until one fetch succeeds, and that response, stored on
 * the UI thread, fills the views through SetEmergencyDetails. Approve and reject swap this
 * fragment in root_frame_layout for ApproveAlertFragment or RejectAlertFragment, handing over the
 * response and EmergencyGuid, so both need a completed fetch.
 */
namespace quabeRa.Fragments
{
    using Activities;
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using AndroidX.Fragment.App;
    using Helper;
    using Java.IO;
    using Galdarix.Ble.DataContracts;
    using alraVo.Common;
    using quabeRa.Model;
    using PerpetualEngine.Storage;
    using Square.Picasso;
    using System;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Environment = System.Environment;
    using EmergencyReportApproval = quabeRa.Activities.EmergencyReportApproval;

    public class EmergencyInitiatedAlertDetailsFragment : AndroidX.Fragment.App.Fragment
    {
        #region Properties

        /// <summary>
        /// Side of the square that Picasso resizes the emergency image to: ceil(sqrt(300 * 300)) =
        /// 300. The static limits are set before any instance exists, so they are ready here.
        /// </summary>
        private readonly int size =
            (int)Math.Ceiling(Math.Sqrt((double)(EmergencyInitiatedAlertDetailsFragment.MAX_WIDTH * EmergencyInitiatedAlertDetailsFragment.MAX_HEIGHT)));

        /// <summary>
        /// The views that InitilizeControls looks up stay null until OnCreateView has run.
        /// </summary>
        private TextView txtName, lblName, txtTime, lblTime, txtContact, lblContact, txtLocation, lblLocation;
        private TextView txtAdditionalInfo, txtEmergencyTypeHeader, txtAlert, lblInitator, txtInitiatedBy;
        /// <summary>
        /// Both are set by LoadImage from the downloaded initiator image.
        /// </summary>
        private File imageFile;
        private Bitmap bitmap;
        /// <summary>
        /// imgEmergency is set in SetEmergencyDetails and refers to the same view as
        /// imgEmergencyImage.
        /// </summary>
        private ImageView imgEmergencyImage, imgEmergencyInitiator, imgEmergency, imgEmergencyType;
        private Button btnAlertAll, btnRejectAlertMessage;
        /// <summary>
        /// Looked up as TextViews and used as tap targets that open the dialer and the SMS app.
        /// </summary>
        private TextView imgCallUser;
        private TextView imgMessageUser;
        private RelativeLayout rlMessageInitiator;
        /// <summary>
        /// Guid.Empty until GetEmergencyDetails parses EcGuid; passed on to the approve and reject
        /// fragments.
        /// </summary>
        public Guid EmergencyGuid;
        /// <summary>
        /// Static, so it holds the main layout of the most recently created view; ViewImg_Click
        /// hides it while the activity shows the image popup.
        /// </summary>
        public static RelativeLayout MainLayout;
        private EmergencyDetails emcDetails;
        private LinearLayout _layoutContinue, _layoutCancel;

        /// <summary>
        /// Static, so writes to the one shared image file are serialized across all instances of
        /// this fragment.
        /// </summary>
        private static readonly object lockObject = new object();
        /// <summary>
        /// Bounds passed to BitmapTransform and used to derive size.
        /// </summary>
        private static int MAX_WIDTH = 300,MAX_HEIGHT = 300;
        /// <summary>
        /// Stays null until a fetch succeeds. While it is null, OnResume fetches again, and the
        /// call, message, approve and reject actions do nothing.
        /// </summary>
        public EmergencyInitiatorDetailsResponse emergencyInitiatorDetailsResponse;
        /// <summary>
        /// True only when a response exists and AdditionalInfo is not null or empty; a value of
        /// only spaces still counts as visible.
        /// </summary>
        public bool IsVisibleAditionalInfoBlock
        {
            get
            {
                if (emergencyInitiatorDetailsResponse == null) return false;
                if (string.IsNullOrEmpty(emergencyInitiatorDetailsResponse.AdditionalInfo)) return false;
                return true;
            }
        }

        /// <summary>
        /// Taken from imgEmergencyImage in AlertAll and handed to ApproveAlertFragment; stays null
        /// when the alert has no emergency image.
        /// </summary>
        public Bitmap approvalBitmap;

        #endregion

        #region Constructor

        /// <summary>
        /// With this constructor emcDetails is null, so InitilizeControls leaves the type header
        /// untouched and GetEmergencyDetails goes to its "already taken" branch.
        /// </summary>
        public EmergencyInitiatedAlertDetailsFragment() { }
        /// <summary>
        /// The fragment keeps the passed details only in a field, so a fragment the framework
        /// recreates after process death has none.
        /// </summary>
        public EmergencyInitiatedAlertDetailsFragment(EmergencyDetails emergencyDetails)
        {
            emcDetails = emergencyDetails;
        }

        #endregion

        #region Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        /// <summary>
        /// Starts the fetch without awaiting it, so base.OnResume runs at once while the loading
        /// dialog and service call go on. Coming back from the back stack after a successful fetch
        /// does not fetch again.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                if (emergencyInitiatorDetailsResponse == null)
                {
                    GetEmergencyDetails();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyInitiatedAlertDetailsFragment:OnResume", ex.Message);
            }

            base.OnResume();
        }

        /// <summary>
        /// The order matters: InitilizeControls must run before BindEvent and SetViewTypeFace,
        /// which use the fields it fills. Any exception is logged and the inflated view is still
        /// returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragmentEmergencyApproveDetails, container, false);

            try
            {
                base.OnCreateView(inflater, container, savedInstanceState);

                // Runs before any view is bound; it needs only the stored emergency and the host
                // activity.
                ActionTakenAfterInitiated();

                InitilizeControls(view);

                BindEvent();

                ManageToolBar();

                SetViewTypeFace();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EmergencyInitiatedAlertDetailsFragment:OnCreate", ex.Message);
            }
            return view;
        }

        /// <summary>
        /// Called when the user dismisses the "already taken" dialog shown for statuses other than
        /// Accepted.
        /// </summary>
        private bool StartMainActivity()
        {
            DroidUtilities.StartActivity(Application.Context, typeof (MainActivity));
            return true;
        }

        private void ManageToolBar()
        {
            quabeRa.Activities.EmergencyReportApproval.SetEmergencyToolbarIcon((int)EmergencyType.power);
        }

        /// <summary>
        /// Looks up every view from the inflated layout. When the passed details carry a known
        /// type, it clears the fields and sets the header now; an unknown type waits for the server
        /// response, and GetEmergencyDetails applies it there.
        /// </summary>
        private void InitilizeControls(View view)
        {
            txtAlert = view.FindViewById<TextView>(Resource.Id.txtAlert);
            txtName = view.FindViewById<TextView>(Resource.Id.txtName);
            lblName = view.FindViewById<TextView>(Resource.Id.lblName);
            txtTime = view.FindViewById<TextView>(Resource.Id.txtTime);
            lblTime = view.FindViewById<TextView>(Resource.Id.lblTime);
            lblInitator = view.FindViewById<TextView>(Resource.Id.lblInitator);
            txtLocation = view.FindViewById<TextView>(Resource.Id.txtLocation);
            lblLocation = view.FindViewById<TextView>(Resource.Id.lblLocation);
            txtAdditionalInfo = view.FindViewById<TextView>(Resource.Id.txtAdditionalInfo);
            txtEmergencyTypeHeader = view.FindViewById<TextView>(Resource.Id.txtEmergencyType);
            this.imgEmergencyType = view.FindViewById<ImageView>(Resource.Id.imgEmergencyType);
            btnAlertAll = view.FindViewById<Button>(Resource.Id.btnAlertAll);
            btnRejectAlertMessage = view.FindViewById<Button>(Resource.Id.btnRejectAlertMessage);
            imgMessageUser = view.FindViewById<TextView>(Resource.Id.imgMessageUser);
            imgCallUser = view.FindViewById<TextView>(Resource.Id.imgCallUser);
            imgEmergencyImage = view.FindViewById<ImageView>(Resource.Id.imgEmergencyImage);
            rlMessageInitiator = view.FindViewById<RelativeLayout>(Resource.Id.rlMessageInitiator);
            MainLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlMainLayout);
            
            if (emcDetails != null && emcDetails.EmergencyType != (int)EmergencyType.unknown)
            {
                // Reset blanks the header text, so it has to come before SetEmergencyType, which
                // writes it.
                Reset();
                SetEmergencyType((EmergencyType)emcDetails.EmergencyType);
            }
        }

        private void SetViewTypeFace()
        {
            try
            {
                // Screen size in density-independent units, e.g. 1920 px at density 3 gives 640
                // and 1080 px gives 360.
                var deviceHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                var deviceWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
                // Weighted 4:1 toward height: with 640 and 360, (4 * 640 + 360) / 5 = 584.
                var pixelSize = (4 * deviceHeight + deviceWidth) / 5;
                // Headers, name, location, the call and message links and both buttons get Heavy;
                // the other views get Medium. An exception ends the sequence, so the views after
                // the one that failed keep their default font.
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Medium, this.txtAdditionalInfo);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Medium, this.lblInitator);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.txtAlert);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.txtEmergencyTypeHeader);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Medium, this.txtInitiatedBy);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.txtName);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.imgCallUser);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.imgMessageUser);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Medium, this.lblName);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Medium, this.txtTime);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Medium, this.lblTime);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Medium, this.lblLocation);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.txtLocation);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.btnAlertAll);
                DroidUtilities.OverrideFontsToAvenir((Activity)Activity, AvenirFontSize.Heavy, this.btnRejectAlertMessage);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Each handler wraps its action in try/catch and writes failures to the debug log, so an
        /// error in one action does not escape the click. The handlers are attached once each time
        /// the view is created.
        /// </summary>
        private void BindEvent()
        {
            imgCallUser.Click += (sender, e) =>
            {
                try
                {
                    OpenDialer();
                   
                }
                catch (Exception ex)
                {
                    Log.Debug("EmergencyInitiatedAlertDetailsFragment", "---BindEvent---" + ex.Message);
                }
            };

            imgMessageUser.Click += (sender, e) =>
             {
                 try
                 {
                     OpenSMS();

                 }
                 catch (Exception ex)
                 {
                     Log.Debug("EmergencyInitiatedAlertDetailsFragment", "---BindEvent---" + ex.Message);
                 }
             };

            btnAlertAll.Click += (sender, e) =>
              {
                  try
                  {
                      AlertAll();
                  }
                  catch (Exception ex)
                  {
                      Log.Debug("EmergencyInitiatedAlertDetailsFragment", "---BindEvent---" + ex.Message);
                  }
              };

            btnRejectAlertMessage.Click += (sender, e) =>
             {
                 try
                 {
                     RejectAlert();
                 }
                 catch (Exception ex)
                 {
                     Log.Debug("EmergencyInitiatedAlertDetailsFragment", "---BindEvent---" + ex.Message);
                 }
             };
        }

        /// <summary>
        /// Called on the UI thread once GetEmergencyDetails has stored the response. It fills the
        /// name, local time and address, then awaits the initiator image download. Only after that,
        /// and only when additional info is present, does it show that text and load the emergency
        /// image. An emergency image URL with no additional info is therefore not shown.
        /// </summary>
        private async void SetEmergencyDetails()
        {
            try
            {
                if (emergencyInitiatorDetailsResponse == null) return;

                txtName.Text = emergencyInitiatorDetailsResponse.Name;
                txtTime.Text = Utilities.GetLocalTime(emergencyInitiatorDetailsResponse.EmergencyInitiatTime);
                txtLocation.Text = emergencyInitiatorDetailsResponse.Address;

                if (!string.IsNullOrWhiteSpace(emergencyInitiatorDetailsResponse.Image))
                {
                    // GetImageBitmapFromUrl catches its own errors, so a failed download only
                    // delays the lines below and does not skip them.
                    await GetImageBitmapFromUrl(Application.Context, emergencyInitiatorDetailsResponse.Image);
                }

                if (IsVisibleAditionalInfoBlock)
                {
                    txtAdditionalInfo.Text = emergencyInitiatorDetailsResponse.AdditionalInfo;
                    if (!string.IsNullOrWhiteSpace(emergencyInitiatorDetailsResponse.EmergencyImage))
                    {
                        imgEmergencyImage.Visibility = ViewStates.Visible;
                        // The null check covers TryGetTarget finding no target; otherwise
                        // imgEmergency is the imgEmergencyImage view.
                        new WeakReference<ImageView>(imgEmergencyImage).TryGetTarget(out imgEmergency);
                        if (imgEmergency != null)
                        {
                            // A tap passes the view itself so ViewImg_Click can read its current
                            // drawable.
                            imgEmergency.Click += (s, e) => ViewImg_Click(s, e, imgEmergency);

                            // Picasso loads the URL asynchronously, resizes to size by size with
                            // CenterInside so the whole image fits the 300 square, applies
                            // BitmapTransform with the 300 limits, and then sets the result into
                            // imgEmergency.
                            Picasso.With(Application.Context).Load(emergencyInitiatorDetailsResponse.EmergencyImage).Transform(new BitmapTransform(EmergencyInitiatedAlertDetailsFragment.MAX_WIDTH, EmergencyInitiatedAlertDetailsFragment.MAX_HEIGHT)).Resize(size, size).CenterInside().Into(imgEmergency);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("EmergencyInitiatedAlertDetailsFragment", "---SetEmergencyDetails---" + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing until the image view holds a drawable. Otherwise it hides this fragment's
        /// main layout and shows the view's bitmap in the image popup that EmergencyReportApproval
        /// holds statically. The drawable must be a BitmapDrawable; any other kind throws, and the
        /// error is logged.
        /// </summary>
        private void ViewImg_Click(object sender, EventArgs e, ImageView parms)
        {
            try
            {
                if (parms.Drawable == null) return;

                MainLayout.Visibility = ViewStates.Gone;
                ((Activity)Activity).RunOnUiThread(() =>{
                    try
                    {
                        var bitmap = ((BitmapDrawable)parms.Drawable).Bitmap;
                        global::quabeRa.Activities.EmergencyReportApproval.ImgPopUpView.SetImageBitmap(bitmap);
                        global::quabeRa.Activities.EmergencyReportApproval.RlEmergencyImageMainLayout.Visibility = ViewStates.Visible;
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ViewImg_Click", ex.Message, LogType.Exception);
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ViewImg_Click", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Clears the text fields and puts the active_shooter_fab drawable into the emergency image
        /// view until a real image is loaded.
        /// </summary>
        private void Reset()
        {
            txtName.Text = string.Empty;
            txtTime.Text = string.Empty;
            txtLocation.Text = string.Empty;
            txtEmergencyTypeHeader.Text = string.Empty;
            imgEmergencyImage.SetImageResource(Resource.Drawable.active_shooter_fab);
        }

        /// <summary>
        /// Sets the toolbar title by drill mode, then the icon and header for the type. The host
        /// activity must be EmergencyReportApproval, or the cast throws. A type with no case keeps
        /// its previous icon and header.
        /// </summary>
        private void SetEmergencyType(EmergencyType emcType)
        {
            // Both are made visible first because the active case hides them, so a later call with
            // another type shows them again.
            imgCallUser.Visibility = ViewStates.Visible;
            rlMessageInitiator.Visibility = ViewStates.Visible;
            if (DroidUtilities.CheckForDrillMode())
            {
                ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
            }
            else
            {
                ((EmergencyReportApproval)Activity).ToolbarEmerencyTitle.Text = "Alert!";
            }
            switch (emcType)
            {
                // For this type the initiator cannot be called or messaged, and the initiator
                // label is hidden.
                case EmergencyType.active:
                    imgEmergencyType.SetImageResource(Resource.Drawable.shootings_icon);
                    txtEmergencyTypeHeader.Text = "Active Shooter";
                    imgCallUser.Visibility = ViewStates.Gone;
                    rlMessageInitiator.Visibility = ViewStates.Gone;
                    lblInitator.Visibility = ViewStates.Gone;
                    break;

                case EmergencyType.fire:
                // An unknown type shares the fire icon and "Fire Alert" header.
                case EmergencyType.unknown:
                    imgEmergencyType.SetImageResource(Resource.Drawable.fire_icon);
                    txtEmergencyTypeHeader.Text = "Fire Alert";
                    break;

                case EmergencyType.emergency:
                    imgEmergencyType.SetImageResource(Resource.Drawable.generalemergency);
                    txtEmergencyTypeHeader.Text = "Emergency";
                    break;

                case EmergencyType.power:
                    imgEmergencyType.SetImageResource(Resource.Drawable.power_lines_icon);
                    txtEmergencyTypeHeader.Text = "Power Outage";
                    break;

                case EmergencyType.network:
                    // Reuses the power-lines icon; only the header text tells a network outage
                    // from a power outage.
                    imgEmergencyType.SetImageResource(Resource.Drawable.power_lines_icon);
                    txtEmergencyTypeHeader.Text = "Network Outage";
                    break;

                case EmergencyType.facility:
                    imgEmergencyType.SetImageResource(Resource.Drawable.facility_icon);
                    txtEmergencyTypeHeader.Text = "Facility Issue";
                    break;

                case EmergencyType.weather:
                    imgEmergencyType.SetImageResource(Resource.Drawable.weather_alert_icon);
                    txtEmergencyTypeHeader.Text = "Weather Alert";
                    break;

                case EmergencyType.activity:
                    imgEmergencyType.SetImageResource(Resource.Drawable.suspicious_icon);
                    txtEmergencyTypeHeader.Text = "Suspicious Activity";
                    break;

                case EmergencyType.suspect:
                    imgEmergencyType.SetImageResource(Resource.Drawable.suspicious_package_icon);
                    txtEmergencyTypeHeader.Text = "Suspicious Package";
                    break;
            }
        }

        /// <summary>
        /// Shows a loading dialog of up to 20 seconds and checks both connectivity and that the
        /// site is reachable; either failure hides it and shows the same no-network alert. It then
        /// runs the blocking service call on a worker thread and switches to the UI thread to store
        /// the response and fill the views. A failed or empty response only hides the loading
        /// dialog.
        /// </summary>
        public async Task GetEmergencyDetails()
        {
            try
            {
                DroidUtilities.ShowLoading((Activity)Activity, TimeSpan.FromSeconds(20), null );
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    ((Activity)Activity).RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity,
                                Resource.String.AlertsHeader_Emergency), GetString(Resource.String.NoNetworkConnection_message));
                    });
                    return;
                }

                if (!(await ApplicationStartup.objNetworkHelper.IsSiteReachable()))
                {
                    DroidUtilities.HideCurrentDialog(Activity);
                    ((Activity)Activity).RunOnUiThread(() =>
                    {
                        DroidUtilities.ShowAlertBox(Activity,
                          EnterpriseHelper.GetTextForCurrentEnterprise(Activity,
                              Resource.String.AlertsHeader_Emergency), GetString(Resource.String.NoNetworkConnection_message));
                    });
                    return;
                }

                // Keeps PostEmergencyInitiatorDetails off the UI thread; view updates go through
                // RunOnUiThread. An exception inside, such as a malformed EcGuid in the Guid
                // constructor, comes back through the await to the outer catch, which hides the
                // dialog and logs it.
                await Task.Factory.StartNew(() =>
                {
                    // Details are fetched only for an emergency with a non-blank guid that is not
                    // yet Resolved; every other case, including null details, goes to the "already
                    // taken" alert.
                    if (emcDetails != null && !string.IsNullOrWhiteSpace(emcDetails.EcGuid) && emcDetails.EmergencyStatus != (int)EmergencyResolveStatus.Resolved)
                    {
                        EmergencyGuid = new Guid(emcDetails.EcGuid);
                        var details = new EmergencyInitiatorDetailsRequest() { EmergencyId = EmergencyGuid };
                        var response = ServiceHelper.PostEmergencyInitiatorDetails(Application.Context, details);
                        // Hidden before the result is checked, so the dialog closes whether or not
                        // the call succeeded.
                        DroidUtilities.HideCurrentDialog((Activity)Activity);

                        if (response != null && response.IsSuccess)
                        {
                            ((Activity)Activity).RunOnUiThread(() =>
                            {
                                try
                                {
                                    // From here on, OnResume stops fetching and the action buttons
                                    // have data to work with.
                                    emergencyInitiatorDetailsResponse = response.Data;
                                    if (emergencyInitiatorDetailsResponse == null) return;

                                    // The server's type is applied only when the passed type was
                                    // unknown; a known type was already applied in
                                    // InitilizeControls.
                                    if (emcDetails.EmergencyType == (int)EmergencyType.unknown)
                                    {
                                        SetEmergencyType(emergencyInitiatorDetailsResponse.EmergencyType);
                                    }

                                    SetEmergencyDetails();
                                }
                                catch (Exception ex)
                                {
                                    DroidUtilities.LogAnalytics("GetEmergencyDetails", ex.Message, LogType.Exception);
                                }
                            });
                        }
                    }
                    else
                    {
                        // Dismissing the dialog returns to the main activity.
                        DroidUtilities.ShowAlertBox(Activity,
                            EnterpriseHelper.GetTextForCurrentEnterprise(Activity,
                                Resource.String.AlertsHeader_Emergency), "Action has been already taken for this request", () => DroidUtilities.StartMainActivity());
                    }
                });
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog((Activity)Activity);
                DroidUtilities.LogAnalytics("GetEmergencyDetails", ex.Message, LogType.Exception);
                Log.Debug("EmergencyInitiatedAlertDetailsFragment", "--GetEmergencyDetails exception--" + ex.Message);
            }
        }

        /// <summary>
        /// Acts only when there is a non-blank mobile number. It opens the messaging app on an sms:
        /// URI built from that number, e.g. "sms:5551234", with an empty body.
        /// </summary>
        private void OpenSMS()
        {
            if (emergencyInitiatorDetailsResponse != null && !string.IsNullOrWhiteSpace(emergencyInitiatorDetailsResponse.MobileNumber))
            {
                var messageIntent = new Intent(Intent.ActionView);
                messageIntent.SetType("vnd.android-dir/mms-sms");
                messageIntent.SetData(Android.Net.Uri.Parse("sms:" + emergencyInitiatorDetailsResponse.MobileNumber));
                messageIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask | ActivityFlags.ClearTop);
                messageIntent.PutExtra("sms_body", string.Empty);
                StartActivity(messageIntent);
            }
        }

        /// <summary>
        /// Acts only when there is a non-blank mobile number; the host activity is passed along
        /// with the number.
        /// </summary>
        private void OpenDialer()
        {
            if (emergencyInitiatorDetailsResponse != null && !string.IsNullOrWhiteSpace(emergencyInitiatorDetailsResponse.MobileNumber))
            {
                (Application.Context).OpenPhoneDialer(emergencyInitiatorDetailsResponse.MobileNumber, Activity);
            }
        }

        /// <summary>
        /// Rechecks the stored status first, but that call only shows a dialog, so the navigation
        /// below runs either way once a response exists.
        /// </summary>
        private void AlertAll()
        {
            try
            {
                ActionTakenAfterInitiated();

                if (emergencyInitiatorDetailsResponse != null)
                {
                    // When the drawable is null, approvalBitmap keeps its earlier value, which is
                    // null the first time.
                    if (!string.IsNullOrWhiteSpace(emergencyInitiatorDetailsResponse.EmergencyImage))
                    {
                        var drawable = imgEmergencyImage.Drawable;
                        if (drawable != null)
                        {
                            approvalBitmap = ((BitmapDrawable)drawable).Bitmap;
                        }
                    }

                    // CommitAllowingStateLoss does not throw when the activity has already saved
                    // its state, but such a transaction can be lost if the activity is restored.
                    ParentFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.root_frame_layout, new ApproveAlertFragment(emergencyInitiatorDetailsResponse, EmergencyGuid,approvalBitmap))
                        .AddToBackStack(AppFragments.ApproveAlertFragment.ToString()).CommitAllowingStateLoss();
                }
            }
            catch (Exception ex)
            {
                // The log entry holds the UTC time, the exception message and the stack trace.
                StringBuilder sb = new StringBuilder();
                sb.Append("fire alert sent error with date: " + DateTime.UtcNow.ToString());
                sb.Append(ex.Message);
                sb.Append(ex.StackTrace);
                quabeRa.Helper.DroidUtilities.LogAnalytics("AlertAll", sb.ToString(), LogType.Exception);
            }
        }

        private void ActionTakenAfterInitiated()
        {
            // Reads the last stored emergency from the shared "MkMobileStorage" group, not the one
            // passed to this fragment.
            var emergency = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails");

            // Nothing happens for a missing record, a missing guid or the Ignored status. Accepted
            // shows the dialog and then opens ActiveShooterActivity; any other status shows it and
            // then returns to MainActivity.
            if (emergency != null && emergency.EcGuid != null && emergency.EmergencyStatus != (int)EmergencyResolveStatus.Ignored)
            {
                if (emergency.EmergencyStatus == (int)EmergencyResolveStatus.Accepted)
                {
                    DroidUtilities.ShowAlertBox(Activity, DroidUtilities.GetNotificationResolvedTitle(emergency,Activity), "Action has been already taken for this request", () => this.StartActiveShooterActivity());
                }
                else
                {
                    DroidUtilities.ShowAlertBox(Activity,
                            DroidUtilities.GetNotificationResolvedTitle(emergency,Activity), "Action has been already taken for this request", () => this.StartMainActivity());
                }
            }
        }

        private bool StartActiveShooterActivity()
        {
            DroidUtilities.StartActivity(Application.Context, typeof(ActiveShooterActivity));
            return true;
        }

        /// <summary>
        /// Same pattern as AlertAll without the image: the stored status check only shows a dialog,
        /// and navigation needs a fetched response.
        /// </summary>
        private void RejectAlert()
        {
            try
            {
                ActionTakenAfterInitiated();

                if (emergencyInitiatorDetailsResponse != null)
                {
                    ParentFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.root_frame_layout, new RejectAlertFragment(emergencyInitiatorDetailsResponse, EmergencyGuid))
                        .AddToBackStack(AppFragments.RejectAlertFragment.ToString()).CommitAllowingStateLoss();
                }
            }
            catch (Exception ex)
            {
                Log.Debug("EmergencyInitiatedAlerDetailsFragment", "---RejectAlert---" + ex.Message);
            }
        }

        /// <summary>
        /// Downloads the image with WebClient, writes it to the fixed file
        /// EmergencyInitiatorImage.png in the personal folder, and decodes it through LoadImage.
        /// Each download overwrites the same file. Any error goes to the debug log.
        /// </summary>
        public async Task GetImageBitmapFromUrl(Context context, string strurl)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(strurl);
                    if (imageBytes != null)
                    {
                        var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        var filePath = System.IO.Path.Combine(folder, "EmergencyInitiatorImage.png");

                        SimpleStorage.SetContext(context);
                        // The path is the same for every instance, so the static lock keeps two
                        // downloads from writing the file at once.
                        lock (lockObject)
                        {
                            System.IO.File.WriteAllBytes(filePath, imageBytes);
                        }

                        LoadImage(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("EmergencyInitiatedAlerDetailsFragment", "---GetImageBitmapFromUrl---" + ex.Message);
            }
        }

        /// <summary>
        /// Skips a missing or empty path. imageFile is always updated, but the 100 by 100 bitmap is
        /// decoded only while bitmap is null, so the first image decoded stays for the life of the
        /// fragment.
        /// </summary>
        public void LoadImage(string imageFilePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(imageFilePath) && System.IO.File.Exists(imageFilePath))
                {
                    this.imageFile = new Java.IO.File(imageFilePath);
                    if (this.bitmap == null)
                    {
                        this.bitmap = BitmapHelpers.LoadAndResizeBitmap(imageFile.AbsolutePath, 100, 100);
                    }
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("LoadImage", ex.Message, LogType.Exception);
            }
        }

        #endregion
    }
}
