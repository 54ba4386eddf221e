/*
 * Reads a JSON BeaconDetails object from the "BeaconDetails" extra of a broadcast, which other
 * apps cannot send to this receiver, and passes it to HomeFragment.UpdateBeaconDescription on the
 * receiver's thread.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using alraVo.Common;
using quabeRa.Fragments;
using quabeRa.Helper;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using Xamarin.Essentials;

namespace quabeRa.BroadcastReceivers
{
    [BroadcastReceiver(Exported = false)]
    public class iBeaconDataReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                string strBeaconDetails = intent.Extras.GetString("BeaconDetails");
                // A blank string, or JSON that turns into null, is skipped without any log.
                // Malformed JSON, or an intent with no extras, throws and is logged below.
                if (!string.IsNullOrWhiteSpace(strBeaconDetails))
                {
                    BeaconDetails objBeacon = JsonConvert.DeserializeObject<BeaconDetails>(strBeaconDetails);
                    if (objBeacon != null)
                    {
                        HomeFragment.UpdateBeaconDescription(objBeacon);
                    }
                }
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("IBeaconDataReceiver:OnReceive", ex.Message, LogType.Exception);
            }
        }


    }
}
