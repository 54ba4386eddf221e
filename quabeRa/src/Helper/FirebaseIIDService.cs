/*
 * Receives Firebase instance ID refresh events and forwards the new token. OnTokenRefresh reads
 * the token on a background task and hands it to SendRegistrationToServer, which stores any
 * non-empty token locally and sends it to the server through UpdateDeviceId only once the app is
 * both registered and has a new PIN set.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Util;
using Firebase.Iid;
using PerpetualEngine.Storage;

namespace quabeRa.Helper
{
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    [Service]
    public class FirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            Task.Factory.StartNew(() =>
            {
                var refreshedToken = FirebaseInstanceId.Instance?.Token;
                Log.Debug(TAG, "Refreshed token received.");
                SendRegistrationToServer(refreshedToken); 
            });

        }

        void SendRegistrationToServer(string token)
        {
            try
            {
                // A null or empty token, including a null FirebaseInstanceId.Instance, ends here
                // with nothing stored.
                if (string.IsNullOrEmpty(token))
                {
                    return;
                }

                SimpleStorage.SetContext(Android.App.Application.Context);
                SimpleStorage.EditGroup(Constants.STORAGE_GROUP_NAME).Put(Constants.PROPERTYNAME_DeviceRegistrationID, token);
                
                bool isRegistered = SimpleStorage.EditGroup(Constants.STORAGE_GROUP_NAME).Get(Constants.PROPERTYNAME_IsRegistered, false);
                bool isNewPinset = SimpleStorage.EditGroup(Constants.STORAGE_GROUP_NAME).Get(Constants.PROPERTYNAME_IsNewPinSet, false);
                // If either flag is false the token stays stored locally only.
                if (!isRegistered || !isNewPinset)
                {
                    return;
                }
                var resp = ServiceHelper.UpdateDeviceId(this);
            }
            catch (Exception ex)
            {
                // Failures are only logged, since this runs on a background task with no caller to
                // report to.
                Log.Debug(TAG, "-Error while saving token to server: " + ex.Message);
            }
        }
    }
}
