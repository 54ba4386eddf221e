/*
 * Shows the confirmation screen after the phone number is updated or verified. OnCreateView
 * inflates the layout and reads the verified flag, dial code and mobile number from the
 * "MkMobileStorage" group of SimpleStorage. It then uses the static
 * UpdatePhoneFragment.FromUpdatePhoneScreen flag to choose which status row and heading to show,
 * so that flag must be set before this fragment is created. Last, it applies fonts and wires the
 * done button, which starts MainActivity.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;

namespace quabeRa.Fragments
{
    public class UpdatePhoneSuccessFragment : AndroidX.Fragment.App.Fragment
    {
        Button _btnDone;
        TextView _txtUpdatedNumber;
        private TextView _txtleftStatus, _txtCenterStatus, _txtRightStatus, _txtPhoneUpdated, _txtNewNumber, _txtUpdateNumber;
        private TextView _txtleftStatusVerify, _txtRightStatusVerify;
        private RelativeLayout _rLayoutStatusUpdate, _rLayoutStatusVerify, _parentLayout;
        string _currentMessage;
        bool IsVerified;

        const string updateNumber = "Update Number";
        const string phoneNumberUpdated = "Phone Number Updated.";
        const string newNumber = "New Number:";

        const string verifyNumber = "Verify Number";
        const string phoneNumberVerified = "Phone Number Verified.";
        const string yourNumber = "Your Number:";


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_update_number_success, container, false);

            // Passes 3 to the activity's static toolbar helper; UpdateVerifyFragment passes 2 for
            // its own screen.
            UpdatePhoneActivity.SetToolbarIcon(3);
            _parentLayout = view.FindViewById<RelativeLayout>(Resource.Id.parentLayout);
            _parentLayout.SetBackgroundResource(Resource.Drawable.top_header_background);

            // The context must be set before any EditGroup call below reads stored values.
            SimpleStorage.SetContext(Activity);
            IsVerified = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("MobileVerified", false);
            _txtleftStatus = view.FindViewById<TextView>(Resource.Id.txtleftStatus);
            _txtCenterStatus = view.FindViewById<TextView>(Resource.Id.txtCenterStatus);
            _txtRightStatus = view.FindViewById<TextView>(Resource.Id.txtRightStatus);
            _txtPhoneUpdated = view.FindViewById<TextView>(Resource.Id.txtPhoneUpdated);
            _txtNewNumber = view.FindViewById<TextView>(Resource.Id.txtNewNumber);
            _txtleftStatusVerify = view.FindViewById<TextView>(Resource.Id.txtleftStatusVerify);
            _txtRightStatusVerify = view.FindViewById<TextView>(Resource.Id.txtRightStatusVerify);


          
            _txtUpdatedNumber = view.FindViewById<TextView>(Resource.Id.txtUpdatedNumber);
            _btnDone = view.FindViewById<Button>(Resource.Id.btnVerifyOtp);
            _btnDone.SetBackgroundResource(Resource.Drawable.btnBackGroundCustom);
            _rLayoutStatusUpdate = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutStatusUpdate);
            _rLayoutStatusVerify = view.FindViewById<RelativeLayout>(Resource.Id.rLayoutStatusVerify);

            // True shows the update status row and "Phone Number Updated."; false shows the verify
            // row and "Phone Number Verified.". Both branches label the number "New Number:".
            if (UpdatePhoneFragment.FromUpdatePhoneScreen)
            {
                // OnCreateView runs on the UI thread, so RunOnUiThread runs this action at once.
                // That is why the texts are already set when _currentMessage copies
                // _txtNewNumber.Text below.
                Activity.RunOnUiThread(() =>
                {
                    // A failure in this branch is logged through LogAnalytics and view setup
                    // carries on.
                    try
                    {
                        ((UpdatePhoneActivity)Activity)._textview.Text = updateNumber;
                        _rLayoutStatusUpdate.Visibility = ViewStates.Visible;
                        _rLayoutStatusVerify.Visibility = ViewStates.Invisible;
                        _txtPhoneUpdated.Text = phoneNumberUpdated;
                        _txtNewNumber.Text = newNumber;
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("OnCreateView", ex.Message, LogType.Exception);
                    }
                });
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    ((UpdatePhoneActivity)Activity)._textview.Text = verifyNumber;
                    // Invisible, not Gone, so the hidden row still keeps its space in the layout.
                    _rLayoutStatusUpdate.Visibility = ViewStates.Invisible;
                    _rLayoutStatusVerify.Visibility = ViewStates.Visible;
                    _txtPhoneUpdated.Text = phoneNumberVerified;
                    _txtNewNumber.Text = newNumber;
                });
            }

            _currentMessage = _txtNewNumber.Text;
           
           
          
            // An empty stored dial code falls back to "+91"; for example, a stored number of
            // "12345" with no code displays "+91 12345".
            var countryCode = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CountryDialCode", string.Empty);
            if (String.IsNullOrEmpty(countryCode))
                countryCode = "+91";
            _txtUpdatedNumber.Text = countryCode + " " + SimpleStorage.EditGroup("MkMobileStorage").Get<string>("MobileNumber");

            _txtUpdatedNumber.SetTextColor(Android.Graphics.Color.Black);

            SetViewTypeFace();
            InitializeEvents();
            return view;
        }
        void InitializeEvents()
        {
            // Skips attaching when the button already has a listener, so a repeated call adds no
            // second handler that would start MainActivity twice.
            if (!_btnDone.HasOnClickListeners)
            {
                _btnDone.Click += (s, e) =>
                {
                    DroidUtilities.StartActivity(this.Activity, typeof(MainActivity));
                };
            }
        }

      

        /// <summary>
        /// Gives each view an Avenir weight: Heavy for the number and the button, Medium for
        /// headings, and Book for secondary status labels.
        /// </summary>
        private void SetViewTypeFace()
        {
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Medium, _txtRightStatusVerify);
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Book, _txtleftStatusVerify);
           
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Medium, _txtleftStatus);
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Book, _txtCenterStatus);
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Book, _txtRightStatus);
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Medium, _txtPhoneUpdated);
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Heavy, _txtUpdatedNumber);
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Medium, _txtNewNumber);
            DroidUtilities.OverrideFontsToAvenir(this.Activity, AvenirFontSize.Heavy, _btnDone);
        }

    }
}
