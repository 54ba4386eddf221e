/*
 * Contract to check, given a context, and to start the BLE service.
 */
using Android.Content;

namespace quabeRa.Helper.Interface
{
    public interface IBLEHelper
    {
        bool IsBleServiceRunning(Context appContext);
        void StartBLEService();
    }
}
