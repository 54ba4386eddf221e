/*
 * Prepares an alert send for an alert activity. It first sets static HomeFragment flags from the
 * Bluetooth adapter's state and turns beacon scanning off. It then shows a ten-second "sending..."
 * loader and, eight seconds later on the main thread, either hides the dialog or calls the
 * activity's SendAlert. The delayed step reads HomeFragment.IsAlertOrPresence only when it runs,
 * so any change to that flag during the wait decides the outcome.
 */
namespace quabeRa.Helper.Concrete
{
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using global::quabeRa.Activities;
    using global::quabeRa.Fragments;
    using alraVo.Common;
    using quabeRa.BleHelper;
    using quabeRa.Helper.Interface;
    using System;

    /// <summary>
    /// Alert sent activity Platform specific helper class.
    /// </summary>
    /// <seealso cref="quabeRa.Helper.Interface.IAlertSentActivity" />
    public class AlertSentActivityHelper: IAlertSentActivity
    {
        /// <summary>
        /// Beacons the scanning.
        /// </summary>
        /// <param name="alertSentActivity">The alert sent activity.</param>
        public void BeaconScanning(AlertSentActivity alertSentActivity)
        {
            // Scheduling also happens inside this catch-all, which only writes a debug log. A
            // failure before PostDelayed therefore means this method neither sends the alert nor
            // hides a dialog.
            try
            {
                var bluetoothAdapter = DroidBluetoothManager.Instance.BluetoothAdapter;
                if (bluetoothAdapter != null)
                {
                    // With Bluetooth on, the home fragment is marked for an alert door action.
                    // With it off, IsAlertOrPresence is cleared so the delayed step goes to
                    // SendAlert. When the adapter is null neither branch runs, and the flag keeps
                    // whatever value it had.
                    if (bluetoothAdapter.State == Android.Bluetooth.State.On)
                    {
                        HomeFragment.doorAction = DoorAction.DoorAlertSelect;
                        HomeFragment.IsAlertSend = true;
                    }
                    else
                    {
                        HomeFragment.IsAlertOrPresence = false;
                    }
                }

                HomeFragment.IsBeaconScanning = false;
                try
                {
                    // A loader failure is logged and swallowed so the delayed step below is still
                    // scheduled.
                    DroidUtilities.ShowLoading(alertSentActivity, TimeSpan.FromSeconds(10), "sending...");
                }
                catch (Exception e4)
                {
                    DroidUtilities.LogAnalytics("BeaconScanning", e4.Message, Model.LogType.Exception);
                }

                Log.Debug("AlertSentActivity", "--BeaconScanning--" + DateTime.Now.ToString());
                // Posting to the main looper runs the callback on the UI thread 8000 ms later,
                // whichever thread called this method.
                new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() =>
                {
                    Log.Debug("AlertSentActivity", "--SendAlert mHandler IsAlertOrPresence--" + HomeFragment.IsAlertOrPresence.ToString());
                    if (HomeFragment.IsAlertOrPresence)
                    {
                        DroidUtilities.HideCurrentDialog(alertSentActivity);
                    }
                    else
                    {
                        alertSentActivity.SendAlert();
                    }
                }), 8000);
            }
            catch (Exception e)
            {
                Log.Debug("AlertSentActivity", "--BeaconScanning exception--" + e.Message);
            }
        }

        /// <summary>
        /// Does nothing on this platform.
        /// </summary>
        public void SetLockOutBegin(AlertSentActivity alertSentActivity)
        {
        }
    }
}
