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

        private static readonly Android.Hardware.SensorManager sensorManager = new Android.Hardware.SensorManager();

        private static readonly Android.Locations.LocationManager locationManager = new Android.Locations.LocationManager();

        private static readonly Android.Telephony.TelephonyManager telephonyManager = new Android.Telephony.TelephonyManager();

        private static readonly Android.Net.ConnectivityManager connectivityManager = new Android.Net.ConnectivityManager();

        private static Android.Locations.Location currentLocation;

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
        /// Sends a sensor reading (e.g. SensorType.StepDetector, 1f) to the listeners registered for
        /// that sensor type, on the UI thread as Android does; returns how many listen.
        /// </summary>
        public static int SendSensorEvent(Android.Hardware.SensorType type, params float[] values)
        {
            return Android.Hardware.SensorManager.Deliver(type, values);
        }

        /// <summary>
        /// Whether location is on (it is at start).
        /// </summary>
        public static bool LocationOn { get; set; } = true;

        /// <summary>
        /// The phone's position, or null before the host sets one.
        /// </summary>
        public static Android.Locations.Location CurrentLocation
        {
            get { return currentLocation; }
        }

        /// <summary>
        /// Moves the phone to the position (degrees): fused location listeners get the fix, and
        /// geofences the phone enters or leaves send their transition to the app.
        /// </summary>
        public static void SetLocation(double latitude, double longitude, float accuracy = 10)
        {
            var location = new Android.Locations.Location("fused")
            {
                Latitude = latitude,
                Longitude = longitude,
                Accuracy = accuracy,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
            currentLocation = location;
            if (LocationOn)
            {
                LocationHost.Moved(new Android.Locations.Location(location));
            }
        }

        /// <summary>
        /// The phone's fingerprint at the next prompts: "ok" (a finger that is recognised, at
        /// start), "wrong" (a finger that is not), "none" (none enrolled) or "pin" (the user
        /// touches no sensor and presses the prompt's negative button, e.g. "Use PIN").
        /// </summary>
        public static string Fingerprint { get; set; } = "ok";

        /// <summary>
        /// How long after a biometric prompt shows the stand-in user touches the sensor, in ms.
        /// </summary>
        public static int BiometricDelayMs { get; set; } = 300;

        /// <summary>
        /// Transport of the active network (Wi-Fi at start), or null for no network.
        /// </summary>
        public static Android.Net.TransportType? NetworkTransport { get; set; } = Android.Net.TransportType.Wifi;

        /// <summary>
        /// Name of the mobile network operator.
        /// </summary>
        public static string NetworkOperatorName { get; set; } = "Stand-in Mobile";

        /// <summary>
        /// ISO country code of the network and SIM (lowercase).
        /// </summary>
        public static string CountryIso { get; set; } = "us";

        /// <summary>
        /// The phone's call state (idle at start).
        /// </summary>
        public static Android.Telephony.CallState CallState { get; private set; } = Android.Telephony.CallState.Idle;

        /// <summary>
        /// Changes the call state (a call rings, is taken, ends); call-state listeners are told.
        /// </summary>
        public static void SetCallState(Android.Telephony.CallState state)
        {
            CallState = state;
            Android.Telephony.TelephonyManager.CallStateChanged(state);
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
                case "sensor":
                    return sensorManager;
                case "location":
                    return locationManager;
                case "phone":
                    return telephonyManager;
                case "connectivity":
                    return connectivityManager;
                default:
                    return null;
            }
        }
    }
}
