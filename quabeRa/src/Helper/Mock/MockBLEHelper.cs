/*
 * Mock BLE helper: it always reports the service as running, and starting it does nothing.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using quabeRa.Helper.Interface;

namespace quabeRa.Helper.Mock
{
    public class MockBLEHelper : IBLEHelper
    {
        public bool IsBleServiceRunning(Context appContext)
        {
            return true;
        }

        public void StartBLEService()
        {
        }
    }
}
