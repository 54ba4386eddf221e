/*
 * Runs a mock alert flow with no real beacon scan. BeaconScanning puts HomeFragment's static flags
 * into the door-alert state and shows a "sending..." loader. After 8 seconds on the main thread it
 * either closes the dialog, when IsAlertOrPresence is set, or sets a fixed location and calls
 * SendAlert. SetLockOutBegin stores the lockout flag and sets the same fixed location.
 */
using System;
using Android.OS;
using Android.Util;
using Galdarix.Ble.DataContracts;
using quabeRa.Activities;
using quabeRa.Fragments;
using quabeRa.Helper.Interface;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Helper.Mock
{
    public class MockAlertSentActivityHelper : IAlertSentActivity
    {
        public void BeaconScanning(AlertSentActivity alertSentActivity)
        {
            try
            {
                HomeFragment.doorAction = alraVo.Common.DoorAction.DoorAlert;
                HomeFragment.IsAlertSend = true;
                HomeFragment.IsBeaconScanning = false;
                // The loader has its own try, so a failure to show it is logged and the delayed
                // send is still scheduled.
                try
                {
                    DroidUtilities.ShowLoading(alertSentActivity, TimeSpan.FromSeconds(10), "sending...");
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("BeaconScanning", ex.Message, LogType.Exception);
                }
                Log.Debug("AlertSentActivity", "--BeaconScanning--" + DateTime.Now.ToString());
                // Posting to the main looper keeps the dialog and activity calls on the UI thread.
                // The 8000 ms delay ends inside the 10 seconds given to ShowLoading.
                new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() =>
                {
                    try
                    {
                        if (HomeFragment.IsAlertOrPresence)
                        {
                            DroidUtilities.HideCurrentDialog(alertSentActivity);
                        }
                        else
                        {
                            AlertSuccessActivity.Location = "405,Street 15,CA,USA";
                            alertSentActivity.SendAlert();
                        }
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("BeaconScanningMock", ex.Message, LogType.Exception);
                    }
                }), 8000);
            }
            catch (Exception ex)
            {
                Log.Debug("AlertSentActivity", "--BeaconScanning exception--" + ex.Message);
            }
        }
        public void SetLockOutBegin(AlertSentActivity alertSentActivity)
        {
            // The flag goes to the "MkMobileStorage" group, which the other helpers read too.
            SimpleStorage.EditGroup("MkMobileStorage").Put("IsLockOutBegin", true);
            AlertSuccessActivity.Location = "405,Street 15,CA,USA";
        }
    }
}
