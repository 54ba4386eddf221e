using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using quabeRa.Base;
using quabeRa.Fragments;
using quabeRa.Helper;
using PerpetualEngine.Storage;
using System;
using View = Android.Views.View;

namespace quabeRa.Activities
{
    [Activity(Label = "AlertInitiateActivity", Exported = false)]
    public class AlertInitiateActivity :BaseActionBarActivity
    {
        Button _btnSendAlert;
        Button _btnCall;
        static bool IsAlertAlreadyRegistered;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_alert_initiate);
                SimpleStorage.SetContext(global::Android.App.Application.Context);
                _btnSendAlert = FindViewById<Button>(Resource.Id.btnSendAlert);
                _btnCall = FindViewById<Button>(Resource.Id.btnCall);
                _btnCall.Text = "Call " + DroidUtilities.EmergencyNumber;
                var rLayoutCust = FindViewById<RelativeLayout>(Resource.Id.rlMainAlertInitiate);
                EnterpriseHelper.SetBackgroundResource(rLayoutCust, this, EnterpriseHelper.LightBGDict);
                ApplicationStartup.IsShowPopUp = false;
                IsAlertAlreadyRegistered = (bool)SimpleStorage.EditGroup("MkMobileStorage").Get("IsAlertAlreadyRegistered", true);
                InitilizeEvent();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("AlertInitiateActivity", ex.Message);
            }
        }


        public override void OnBackPressed()
        {
            base.OnBackPressed();
            DroidUtilities.StartActivity(this, typeof(MainActivity));
        }

        private void InitilizeEvent()
        {
            if (!_btnSendAlert.HasOnClickListeners)
            {
                _btnSendAlert.Click += delegate
                {
                    HomeFragment.IsBeaconScanning = true;
                    AlertIconAction(true);
                    HomeFragment.doorAction = alraVo.Common.DoorAction.AlertSend;
                    HomeFragment.IsAlertSend = true;
                    HomeFragment.BeaconScanning();
                };
            }
            if (!_btnCall.HasOnClickListeners)
            {
                _btnCall.Click += delegate
                {
                    try
                    {
                        DroidUtilities.OpenPhoneDialer(this, DroidUtilities.EmergencyNumber, this);
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Debug("Error:", ex.Message);
                    }
                };
            }
        }

        private void AlertIconAction(bool IsEnabledIcon)
        {
            SimpleStorage.SetContext(global::Android.App.Application.Context);
            if (!string.IsNullOrEmpty(SimpleStorage.EditGroup("MkMobileStorage").Get<string>("AlertPin", string.Empty)) & IsEnabledIcon)
            {
                DroidUtilities.StartActivity(this, typeof(AlertSentActivity));
            }
        }
    }
}
