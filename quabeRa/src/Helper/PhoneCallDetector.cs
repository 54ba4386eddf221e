/*
 * Tracks whether a call is active by writing the shared static DroidBleService.IsPhoneOffhook flag
 * on every call-state change.
 */
using Android.Telephony;

namespace quabeRa.Helper
{
    public class PhoneCallDetector : PhoneStateListener
    {
        public override void OnCallStateChanged(CallState state, string incomingNumber)
        {
            // The flag is cleared first so that ringing or idle states reset it; only Offhook sets
            // it back to true.
            DroidBleService.IsPhoneOffhook = false;

            if (state == CallState.Offhook)
            {
                DroidBleService.IsPhoneOffhook = true;
                base.OnCallStateChanged(state, incomingNumber);
            }
        }
    }

}
