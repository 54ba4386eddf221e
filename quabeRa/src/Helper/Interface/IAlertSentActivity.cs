/*
 * Contract whose two members each take the AlertSentActivity they act on.
 */
using Android.Content;
using quabeRa.Activities;

namespace quabeRa.Helper.Interface
{
    public interface IAlertSentActivity
    {
        void BeaconScanning(AlertSentActivity alertSentActivity);
        void SetLockOutBegin(AlertSentActivity alertSentActivity);
    }
}
