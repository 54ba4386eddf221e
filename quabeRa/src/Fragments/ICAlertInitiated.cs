/*
 * Shows the screen confirming that an alert of a given emergency type has been started at a
 * location, inside an EmergencyActivity host whose toolbar it also updates. The type and location
 * arrive through the constructor and argument bundle and are read back in OnCreateView.
 * InitializeControl then looks up and fills the views, ending with SetEmergencyType, which picks
 * the icon, toolbar title and label text. BindEvent must run after InitializeControl, since it
 * attaches handlers to the buttons found there. Drill mode, checked through DroidUtilities,
 * disables calling and replaces the toolbar title in each case except CustomAlert.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using System;

namespace quabeRa.Fragments
{
    public class ICAlertInitiated : AndroidX.Fragment.App.Fragment
    {
        #region variables
        Android.Widget.TextView txtBuildingLocation, lblChangeBuilding, lblAppInitiated, lblInitiatingAlert1;
        Android.Widget.ImageView imgEmergencyType;
        /// <summary>
        /// Stored in the argument bundle as its int value and cast back on view creation, so its
        /// numeric values must stay stable for a restored fragment to show the same type.
        /// </summary>
        EmergencyType emergencyType;
        Android.Widget.Button btnCall, btnContinueWithoutCalling;
        /// <summary>
        /// Building location shown in txtBuildingLocation; stays null when the fragment is built
        /// with the parameterless constructor and has no arguments.
        /// </summary>
        string location;
        #endregion

        #region Constructor
        /// <summary>
        /// The alert type and location are set here and also kept in the argument bundle, so they
        /// are carried across a fragment re-creation by the framework.
        /// </summary>
        public ICAlertInitiated(EmergencyType emergencyType, string location)
        {
            this.emergencyType = emergencyType;
            this.location = location;
            var args = new Bundle();
            args.PutInt("emergencyType", (int)emergencyType);
            args.PutString("location", location);
            Arguments = args;
        }

        /// <summary>
        /// Parameterless constructor used when the framework re-creates fragments; the alert type
        /// and location then come only from Arguments in OnCreateView, and without arguments
        /// emergencyType keeps its default and location stays null.
        /// </summary>
        public ICAlertInitiated()
        {
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Called when [create view].
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ICEmergencyInitiated, container, false);
            // Arguments take precedence over the fields, so a fragment rebuilt with the
            // parameterless constructor shows the same alert as the original; for example, the
            // constructor stores Fire as its int value and the next line casts it back to Fire.
            if (Arguments != null)
            {
                emergencyType = (EmergencyType)Arguments.GetInt("emergencyType");
                location = Arguments.GetString("location");
            }
            ((EmergencyActivity)Activity).ToolbarCall911.Text = "";
            EmergencyActivity.SetEmergencyToolbarIcon((int)eToolbarImg.Emergency);
            // Views must be found before BindEvent attaches click handlers to them.
            InitializeControl(view);
            BindEvent();
            return view;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="view">The view.</param>
        void InitializeControl(View view)
        {
            txtBuildingLocation = view.FindViewById<Android.Widget.TextView>(Resource.Id.txtBuildingLocation);
            imgEmergencyType = view.FindViewById<Android.Widget.ImageView>(Resource.Id.imgEmergencyType);

            btnCall = view.FindViewById<Android.Widget.Button>(Resource.Id.btnCall);
            // In drill mode calling is disabled, and the background tells the states apart: red
            // for an enabled call button, orange for a disabled one.
            btnCall.Enabled = DroidUtilities.CheckForDrillMode() ? false : true;
            if (btnCall.Enabled)
            {
                btnCall.SetBackgroundResource(Resource.Drawable.emergencyred);
            }
            else { btnCall.SetBackgroundResource(Resource.Drawable.btnbgsiginorange); }
            lblChangeBuilding = view.FindViewById<Android.Widget.TextView>(Resource.Id.lblChangeBuilding);
            lblChangeBuilding = view.FindViewById<Android.Widget.TextView>(Resource.Id.lblChangeBuilding);
            lblAppInitiated = view.FindViewById<Android.Widget.TextView>(Resource.Id.lblAppInitiated);

            btnContinueWithoutCalling = view.FindViewById<Android.Widget.Button>(Resource.Id.btnContinueWithoutCalling);
            lblInitiatingAlert1 = view.FindViewById<Android.Widget.TextView>(Resource.Id.lblInitiatingAlert1);

            txtBuildingLocation.Text = location;
            // Invisible, unlike Gone, keeps the label's space in the layout, so surrounding views
            // do not shift.
            lblAppInitiated.Visibility = ViewStates.Invisible;
            // Label and dialled number both come from DroidUtilities.EmergencyNumber, so the
            // button names the number that OpenDialer dials.
            btnCall.Text = "Call " + DroidUtilities.EmergencyNumber;
            // Runs last, once imgEmergencyType, lblInitiatingAlert1 and btnContinueWithoutCalling
            // have been found, since it writes to all three.
            SetEmergencyType();
        }

        /// <summary>
        /// Binds the event.
        /// </summary>
        void BindEvent()
        {
            // Failures while opening the dialer are logged to analytics with only the exception
            // message and are not rethrown, so a failed tap leaves this screen as it was.
            btnCall.Click += delegate
            {
                try
                {
                    OpenDialer();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("BindEvent", ex.Message, LogType.Exception);
                }
            };
            btnContinueWithoutCalling.Click += delegate
            {
                try
                {
                    // Moves on to ActiveShooterActivity for every emergency type, started from the
                    // application context rather than the host activity.
                    DroidUtilities.StartActivity(Application.Context, typeof(ActiveShooterActivity));
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("BindEvent", ex.Message, LogType.Exception);
                }
            };
        }

        /// <summary>
        /// Sets the type of the emergency.
        /// </summary>
        void SetEmergencyType()
        {
            // Each handled case sets the icon, the host toolbar title and lblInitiatingAlert1; in
            // drill mode the toolbar title becomes "DRILL in Progress" instead of the type's own
            // title. Only ActiveShooter relabels btnContinueWithoutCalling, to "Live Updates".
            switch (emergencyType)
            {
                
                case EmergencyType.ActiveShooter:
                    imgEmergencyType.SetImageResource(Resource.Drawable.activeshootericon);
                    if(DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                    ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Active Shooter Alert";
                    btnContinueWithoutCalling.Text = "Live Updates";
                    lblInitiatingAlert1.Text = "Active Shooter Incident Initiated";
                    break;

                case EmergencyType.Fire:
                    imgEmergencyType.SetImageResource(Resource.Drawable.firealerticon);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Fire Alert";
                    lblInitiatingAlert1.Text = "Fire Alert Initiated";
                    break;

                // EmergencyWithoutCall reuses the fire icon with generic alert texts.
                case EmergencyType.EmergencyWithoutCall:
                    imgEmergencyType.SetImageResource(Resource.Drawable.firealerticon);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Alert";
                    lblInitiatingAlert1.Text = "Alert Initiated";
                    break;

                case EmergencyType.Other:
                    imgEmergencyType.SetImageResource(Resource.Drawable.otheralert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Others";
                    lblInitiatingAlert1.Text = "Alert Initiated";
                    break;

                case EmergencyType.PowerOutage:
                    imgEmergencyType.SetImageResource(Resource.Drawable.poweroutagealert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Power Outage Alert";
                    lblInitiatingAlert1.Text = "Power Outage Alert";
                    break;

                case EmergencyType.FacilityIssue:
                    imgEmergencyType.SetImageResource(Resource.Drawable.facilityissuealert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Facility Issue Alert";
                    lblInitiatingAlert1.Text = "Facility Issue Alert";
                    break;

                case EmergencyType.NetworkEmailOutage:
                    imgEmergencyType.SetImageResource(Resource.Drawable.networkemailoutagealert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Network/Email Outage Alert";
                    lblInitiatingAlert1.Text = "Network/Email Outage Alert";
                    break;

                case EmergencyType.SuspiciousActivity:
                    imgEmergencyType.SetImageResource(Resource.Drawable.suspiciousactivityalert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Activity Alert";
                    lblInitiatingAlert1.Text = "Suspicious Activity Alert";
                    break;

                case EmergencyType.SuspiciousPackage:
                    imgEmergencyType.SetImageResource(Resource.Drawable.suspiciouspackagealert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Suspicious Package Alert";
                    lblInitiatingAlert1.Text = "Suspicious Package Alert";
                    break;

                case EmergencyType.Weather:
                    imgEmergencyType.SetImageResource(Resource.Drawable.weatherriskalert);
                    if (DroidUtilities.CheckForDrillMode())
                    {
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "DRILL in Progress";
                    }
                    else
                        ((EmergencyActivity)Activity).ToolbarEmerencyTitle.Text = "Weather Alert";
                    lblInitiatingAlert1.Text = "Weather Alert";
                    break;

                case EmergencyType.CustomAlert:
                    break;
            }
        }

        /// <summary>
        /// Opens the dialer.
        /// </summary>
        void OpenDialer()
        {
            // Called only from the btnCall handler, which catches and logs anything thrown here.
            DroidUtilities.OpenPhoneDialer(Application.Context, DroidUtilities.EmergencyNumber, Activity);
        }
        #endregion
    }
}
