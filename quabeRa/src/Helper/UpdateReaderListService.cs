/*
 * Background job that refreshes reader and contact data. Process runs only with an active cellular
 * or Wi-Fi network and a stored SecurityToken. It then starts geofence creation on a separate task
 * and saves preferences if the local flag is set. Next it fetches authorized readers and contact
 * details. A successful contact response is shown as local notifications and its non-empty e-mail
 * and phone are stored. EnqueueWork is the static way in. Exceptions are logged, not thrown.
 */
using System;
using Android.Content;
using AndroidX.Core.App;
using PerpetualEngine.Storage;
using alraVo.Common;
using quabeRa.Activities;
using Android.Net;
using quabeRa.Model;
using quabeRa.Base;
using Android.App;
using System.Threading.Tasks;
using Galdarix.Ble.DataContracts;

namespace quabeRa.Helper
{
    [Service(Name = "com.galdarix.UpdateAuthorizedReadersService", Permission = "android.permission.BIND_JOB_SERVICE", Exported = true)]
    [IntentFilter(new String[] { "com.galdarixPresence.UpdateAuthorizedReadersFilter" })]
    public class UpdateReaderListService : JobIntentService
    {
        // JobIntentService needs the same job id for all work sent to one service class, so every
        // enqueue uses this fixed value.
        static int MY_JOB_ID = 1000;
        // JobIntentService runs this on a background thread, so the blocking service calls in
        // Process stay off the UI thread.
        protected override void OnHandleWork(global::Android.Content.Intent p0)
        {
            try
            {
                Process();
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("OnHandleWork", e.Message, LogType.Exception);
            }
        }
        public static void EnqueueWork(Context context, Intent work)
        {
            // The base EnqueueWork takes a Java class, so the C# service type is converted first.
            Java.Lang.Class cls = Java.Lang.Class.FromType(typeof(UpdateReaderListService));
            try
            {
                EnqueueWork(context, cls, MY_JOB_ID, work);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics(DroidLogMethod.ENQUEUEWORK, e.Message, LogType.Exception);
            }
        }
        void Process()
        {
            var connectivityManager = ((ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService));
            var activeNetwork = connectivityManager?.ActiveNetwork;
            if (activeNetwork == null) // Not connected to anything
            {
                return;
            }

            var capabilities = connectivityManager?.GetNetworkCapabilities(activeNetwork);

            // A network that is neither cellular nor Wi-Fi, such as ethernet-only, ends the work
            // here.
            if ((capabilities == null) || (!capabilities.HasTransport(TransportType.Cellular) && !capabilities.HasTransport(TransportType.Wifi)))
            {
                return;
            }
            SimpleStorage.SetContext(Android.App.Application.Context);
            var securityToken = SimpleStorage.EditGroup("MkMobileStorage").Get("SecurityToken", string.Empty);
            var isLocalSaveAppPreferences = SimpleStorage.EditGroup("MkMobileStorage").Get("IsLocalSaveAppPreferences", false);
            // Without a token nothing is fetched and no preferences are saved.
            if (string.IsNullOrEmpty(securityToken))
            {
                return;
            }

            // The task is not awaited, so geofence creation runs alongside the service calls
            // below. Its errors are logged inside the task.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    GeofenceHelper.Instance?.CreateGeofenceRegion();
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("GetAuthorizedReaders()", ex.Message, LogType.Exception);
                }
            });

            if (isLocalSaveAppPreferences)
            {
                try
                {
                    MainActivity.SavePreferences(Android.App.Application.Context);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("Process", ex.Message, LogType.Exception);
                }
            }
            var authorizedReader = ServiceHelper.GetAuthorizedReaders(Android.App.Application.Context);
            var contactDetailsResponse = ServiceHelper.ContactDetails(Android.App.Application.Context);
            // Reader data is fetched first. Only a successful contact-details response lets the
            // notify-and-store steps go on.
            if (contactDetailsResponse == null || !contactDetailsResponse.IsSuccess)
                return;
            // The e-mail and the phone number are shown as two separate local notifications.
            DroidUtilities.ShowLocalNotification(contactDetailsResponse.Data.EmailId);
            DroidUtilities.ShowLocalNotification(contactDetailsResponse.Data.MobileNumber);
            //save latest email and phone to storage
            SimpleStorage.SetContext(Android.App.Application.Context);
            // Empty values are skipped, so a stored contact is never overwritten with an empty
            // one.
            if (!string.IsNullOrEmpty(contactDetailsResponse.Data.EmailId))
            {
                SimpleStorage.EditGroup("MkMobileStorage").Put<string>("ContactEmailId", contactDetailsResponse.Data.EmailId);
            }
            if (!string.IsNullOrEmpty(contactDetailsResponse.Data.MobileNumber))
            {
                SimpleStorage.EditGroup("MkMobileStorage").Put<string>("ContactPhone", contactDetailsResponse.Data.MobileNumber);
            }
        }
    }
}
