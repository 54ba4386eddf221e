/*
 * Handles broadcasts from a BLE scan that delivers its results by intent, reading
 * BluetoothLeScanner's callback-type, error-code and result-list extras. An error code goes to
 * BLEScanUtil.onScanFailed and a result list to BLEScanUtil.processScanResult. Each runs on its
 * own thread-pool task, so OnReceive returns quickly and the two tasks have no fixed order.
 * Exceptions are logged at every level rather than passed on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth.LE;
using Android.Content;
using Android.OS;
using quabeRa.BleHelper.Util;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.BroadcastReceivers
{
    [BroadcastReceiver(Exported = false)]
    internal class BluetoothScanBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                int callbackType = intent.GetIntExtra(BluetoothLeScanner.ExtraCallbackType, -1);
                int errorCode = intent.GetIntExtra(BluetoothLeScanner.ExtraErrorCode, -1);
                // Either value is -1 only when its extra is absent. A scan error comes with the
                // error code alone, so an intent with neither extra is ignored.
                if (callbackType != -1 || errorCode != -1)
                {
                    // The result list is still read after an error; when that extra is absent it
                    // comes back null and processScanResult returns at once.
                    if (errorCode != -1)
                    {
                        handleError(errorCode);
                    }
                    var scanResults = intent.GetParcelableArrayListExtra(BluetoothLeScanner.ExtraListScanResult);
                    processScanResult(scanResults);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics(nameof(BluetoothScanBroadcastReceiver) + ":" + nameof(OnReceive), ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// All results are handled in order on one background task. Each item is cast to
        /// ScanResult, and a failed cast or processing error on one item is logged before the loop
        /// moves on to the next.
        /// </summary>
        private void processScanResult(IList scanResults)
        {
            if (scanResults == null)
            {
                return;
            }
            Task.Run(()=>
            {
                try
                {
                    foreach (var result in scanResults)
                    {
                        try
                        {
                            BLEScanUtil.processScanResult((ScanResult)result);
                        }
                        catch (Exception ex)
                        {
                            DroidUtilities.LogAnalytics(DroidLogMethod.ONPENDINGINTENTSCANRESULTS, ex.Message, LogType.Info);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONPENDINGINTENTSCANRESULTS, ex.Message, LogType.Info);
                }
            });
        }

        /// <summary>
        /// This is not awaited, so the failure may be handled before or after the results from the
        /// same intent.
        /// </summary>
        private void handleError(int errorCode)
        {
            Task.Run(()=>
            {
                try
                {
                    BLEScanUtil.onScanFailed(errorCode);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics(DroidLogMethod.ONSCANFAILEDOFPENDINGINTENT, ex.Message, LogType.Info);
                }
            });
        }
    }
}
