/*
 * Background service that hands each intent it receives to DroidUtilities.UnlockKPKReader;
 * IntentService queues intents and handles them one at a time on a worker thread.
 */
using System.Net.Http;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using quabeRa.BleHelper;
using Newtonsoft.Json;
using Square.Picasso;

namespace quabeRa.Helper
{
    [Service(Name = "com.galdarix.KPKDoorHandlerIntentService", Exported = false)]
    public class KPKDoorHandlerIntentService : IntentService
    {
        protected override void OnHandleIntent(Intent intent)
        {
            DroidUtilities.UnlockKPKReader(intent);
        }
    }  
}
