using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using quabeRa.Base;
using quabeRa.Helper;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using View = Android.Views.View;

namespace quabeRa.Activities
{
    [Activity(Label = "AlertCancelActivity", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class AlertCancelActivity : BaseActionBarActivity, View.IOnClickListener
    {
        private TextView _txtAlertcancelnetwork;
        private TextView _txtAlertCanceled;
        private Button _button_ok;
        private TextView _toolbarTitle;
        private RelativeLayout _rLayoutAlert;
        private RelativeLayout relativeLayout;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.activity_alert_cancel_messages);

                _txtAlertcancelnetwork = FindViewById<TextView>(Resource.Id.txtAlertcancelnetwork);
                _txtAlertCanceled = FindViewById<TextView>(Resource.Id.txtAlertCanceled);
                _button_ok = FindViewById<Button>(Resource.Id.button_ok);
                

                AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

                SetSupportActionBar(toolbar);
                SupportActionBar.Title = null;
                SupportActionBar.SetIcon(null);
                _toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.txtHomePageName);
                EnterpriseHelper.Text(_toolbarTitle, global::Android.App.Application.Context, Resource.String.txtyouarenow);

                _rLayoutAlert = FindViewById<RelativeLayout>(Resource.Id.rlLocationNotification);
                relativeLayout = FindViewById<RelativeLayout>(Resource.Id.relativeLayoutCancel);
                EnterpriseHelper.SetBackgroundResource(_rLayoutAlert, global::Android.App.Application.Context, EnterpriseHelper.LightBGDict);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _toolbarTitle);

                toolbar.SetNavigationOnClickListener(this);

                EnterpriseHelper.SetNavigationIcon(toolbar, Application.Context, EnterpriseHelper.LogoHeaderDict);

                SetViewTypeFace();
                if (!_button_ok.HasOnClickListeners)
                {
                    _button_ok.Click += delegate
                    {
                        DroidUtilities.StartActivity(this, typeof(MainActivity));
                    };
                }

                SimpleStorage.SetContext(global::Android.App.Application.Context);
                
                SimpleStorage.EditGroup("MkMobileStorage").Put("BeaconList", new List<BeaconDetails>());
                
                SimpleStorage.EditGroup("MkMobileStorage").Put("IsBeaconOrReaderDescription", false);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("AlertCancelActivity", ex.Message);
            }
        }

        private void SetViewTypeFace()
        {
            RelativeLayout.LayoutParams relativeParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            relativeParams.TopMargin = (int)(0.3346 * Resources.DisplayMetrics.HeightPixels);
            relativeParams.LeftMargin = (int)(0.277 * Resources.DisplayMetrics.WidthPixels);
            relativeParams.RightMargin = (int)(0.277 * Resources.DisplayMetrics.WidthPixels);
            relativeLayout.RequestLayout();
            relativeLayout.LayoutParameters = relativeParams;

            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _txtAlertcancelnetwork);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _txtAlertCanceled);
            DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Heavy, _button_ok);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            DroidUtilities.StartActivity(this, typeof(MainActivity));
        }

        public void OnClick(View v)
        {
            DroidUtilities.StartActivity(this, typeof(MainActivity));
        }
    }
}
