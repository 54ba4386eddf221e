/*
 * Shows the registered phone number with its verified state and offers two actions. OnCreateView
 * reads the MobileVerified flag, dial code and number from the "MkMobileStorage" group of
 * SimpleStorage. SetViewTypeFace then sizes the texts from the screen height in dp. Verify clears
 * UpdatePhoneFragment.FromUpdatePhoneScreen and swaps in VerifyOTPFragment;
 * UpdatePhoneSuccessFragment reads that flag to pick its verify layout. Update swaps in
 * UpdatePhoneFragment, and both transactions go on the back stack so Back returns here.
 */
using System;
using Android.Content;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;
using quabeRa.Activities;
using quabeRa.Helper;
using PerpetualEngine.Storage;
using Android.App;
using Android.Security.Identity;
using quabeRa.Model;

namespace quabeRa.Fragments
{
    public class UpdateVerifyFragment : AndroidX.Fragment.App.Fragment
    {
        Button _btnVerify, _btnUpdate;
        TextView _txtRegisteredNo, _txtMobNumber, _txtMobNumber1;
        /// <summary>
        /// verifyNumber becomes the toolbar title; updateNumber and verifyOtp name the back-stack
        /// entries the two buttons push.
        /// </summary>
        string verifyNumber = "Verify Number";
        string updateNumber = "Update Number";
        string verifyOtp = "Verify Otp";
        RelativeLayout _parentLayout;
        LinearLayout txtLayout, txtRegisteredNoMsgLayout, txtMobNumberLayout, txtMobNumber1Layout;
        /// <summary>
        /// Suffix shown after the number, chosen from the stored MobileVerified flag.
        /// </summary>
        string verify = "";
        string countryCode;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_update_phone_verify, container, false);
            ((UpdatePhoneActivity)Activity)._textview.Text = verifyNumber;
            UpdatePhoneActivity.SetToolbarIcon(2);
            _parentLayout = view.FindViewById<RelativeLayout>(Resource.Id.parentLayout);
            txtLayout = view.FindViewById<LinearLayout>(Resource.Id.linearMobNo16);
            txtRegisteredNoMsgLayout = view.FindViewById<LinearLayout>(Resource.Id.linearTxtRegisteredNo);
            txtMobNumberLayout = view.FindViewById<LinearLayout>(Resource.Id.linearMobNo159);
            txtMobNumber1Layout = view.FindViewById<LinearLayout>(Resource.Id.linearMobNo15);
            _parentLayout.SetBackgroundResource(Resource.Drawable.top_header_background);
            _txtRegisteredNo = view.FindViewById<TextView>(Resource.Id.txtRegisteredNo);
            _txtMobNumber = view.FindViewById<TextView>(Resource.Id.txtMobNumber);
            _txtMobNumber1 = view.FindViewById<TextView>(Resource.Id.txtMobNumber1);
            _btnVerify = view.FindViewById<Button>(Resource.Id.btnVerify);
            _btnUpdate = view.FindViewById<Button>(Resource.Id.btnUpdate);
            _btnVerify.SetBackgroundResource(Resource.Drawable.btnBackGroundCustom);
            _btnUpdate.SetBackgroundResource(Resource.Drawable.btnBackGroundCustom);
            _btnVerify.Click += _btnVerify_Click;
            _btnUpdate.Click += _btnUpdate_Click;

            // Uses the application context rather than the activity; either way it must be set
            // before the EditGroup reads below.
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            bool MobVerified = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("MobileVerified", false);
            if (MobVerified)
                verify = "is verified.";
            else
                verify = "is unverified.";

            countryCode = SimpleStorage.EditGroup("MkMobileStorage").Get<string>("CountryDialCode", string.Empty);
            // As on the success screen, an empty stored dial code falls back to "+91".
            if (String.IsNullOrEmpty(countryCode))
                countryCode = "+91";
            
            _txtMobNumber.Text = countryCode + " " + SimpleStorage.EditGroup("MkMobileStorage").Get<string>("MobileNumber", string.Empty);
            _txtMobNumber1.Text = verify;
            SetViewTypeFace();
            return view;
        }

        private void _btnVerify_Click(object sender, EventArgs e)
        {
            // Clearing the flag here makes UpdatePhoneSuccessFragment show its verify variant; the
            // Update click leaves the flag unchanged.
            UpdatePhoneFragment.FromUpdatePhoneScreen = false;
            // CommitAllowingStateLoss still commits after the activity has saved its state, at the
            // cost that the transaction may be lost if that state is restored.
            this.ParentFragmentManager.BeginTransaction().Replace(Resource.Id.frameUpdateScreenContainer, new VerifyOTPFragment()).AddToBackStack(verifyOtp).CommitAllowingStateLoss();
        }

        private void _btnUpdate_Click(object sender, EventArgs e)
        {
            this.ParentFragmentManager.BeginTransaction().Replace(Resource.Id.frameUpdateScreenContainer, new UpdatePhoneFragment()).AddToBackStack(updateNumber).CommitAllowingStateLoss();
        }
        private void SetViewTypeFace()
        {
            // Converts pixels to dp; for example, 1920 px at density 3.0 gives 640 dp.
            int height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            int width = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            _ = (4 * height + width) / 5;

            LinearLayout.LayoutParams relParam = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
           
            txtRegisteredNoMsgLayout.RequestLayout();
            txtRegisteredNoMsgLayout.LayoutParameters = relParam;
            // TextSize is in sp, and the int cast truncates: 0.0205 × 640 = 13.12 gives 13 sp. The
            // same size is applied to all three texts.
            _txtRegisteredNo.TextSize = (int)(0.0205 * height);

            LinearLayout.LayoutParams phoneParam = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            // Unlike the text sizes, this margin is based on raw pixel width: 0.0222 × 1080 =
            // 23.976 truncates to 23 px.
            phoneParam.LeftMargin = (int)(0.0222 * Resources.DisplayMetrics.WidthPixels);
            txtMobNumberLayout.RequestLayout();
            txtMobNumberLayout.LayoutParameters = phoneParam;
            _txtMobNumber.TextSize = (int)(0.0205 * height);

            _txtMobNumber1.TextSize = (int)(0.0205 * height);

            // Heavy weight goes to the buttons and the number, and Roman to the explanatory texts.
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, _btnUpdate);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, _btnVerify);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Roman, _txtRegisteredNo);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Heavy, _txtMobNumber);
            DroidUtilities.OverrideFontsToAvenir(global::Android.App.Application.Context, AvenirFontSize.Roman, _txtMobNumber1);

        }
    }
}
