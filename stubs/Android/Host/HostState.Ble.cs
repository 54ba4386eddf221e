// Stand-in for the phone's radios and sensors as the host console and tests drive them: Bluetooth
// on/off, and the system services of this area (bluetooth, sensor, location, phone, connectivity)
// that Context.GetSystemService hands out.
using System;
using Android.Bluetooth;

namespace Android.StandIn
{
    /// <summary>
    /// Bluetooth, sensors, location, biometrics, telephony and network of the stand-in phone.
    /// </summary>
    public static partial class HostState
    {
        private static readonly object bluetoothGate = new object();

        private static readonly BluetoothManager bluetoothManager = new BluetoothManager();

        /// <summary>
        /// Whether Bluetooth is on (it is at start).
        /// </summary>
        public static bool BluetoothOn { get; private set; } = true;

        /// <summary>
        /// The phone's Bluetooth name.
        /// </summary>
        public static string BluetoothName { get; set; } = "Stand-in phone";

        /// <summary>
        /// Switches Bluetooth on or off, as from the quick settings: scans stop and links drop when
        /// it goes off, and the app gets android.bluetooth.adapter.action.STATE_CHANGED.
        /// </summary>
        public static void SetBluetooth(bool on)
        {
            lock (bluetoothGate)
            {
                if (BluetoothOn == on)
                {
                    return;
                }
                BluetoothOn = on;
            }
            Radio.Switched(on);
            var intent = new Android.Content.Intent(BluetoothAdapter.ActionStateChanged);
            intent.PutExtra(BluetoothAdapter.ExtraState, (int)(on ? State.On : State.Off));
            intent.PutExtra(BluetoothAdapter.ExtraPreviousState, (int)(on ? State.Off : State.On));
            Android.App.Application.Context.SendBroadcast(intent);
        }

        /// <summary>
        /// The system service of this area with the name ("bluetooth", "sensor", "location",
        /// "phone", "connectivity"), or null: Context.GetSystemService asks here.
        /// </summary>
        public static object GetDeviceService(string name)
        {
            switch (name)
            {
                case "bluetooth":
                    return bluetoothManager;
                default:
                    return null;
            }
        }
    }
}
