// Stand-in for Mono.Android's Android.Manifest: the names of the permissions the app asks for.
namespace Android
{
    /// <summary>
    /// Names from the Android manifest.
    /// </summary>
    public sealed partial class Manifest : Java.Lang.Object
    {
        /// <summary>
        /// Permission names.
        /// </summary>
        public sealed partial class Permission : Java.Lang.Object
        {
            /// <summary>android.permission.ACCESS_BACKGROUND_LOCATION</summary>
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";

            /// <summary>android.permission.ACCESS_COARSE_LOCATION</summary>
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";

            /// <summary>android.permission.ACCESS_FINE_LOCATION</summary>
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";

            /// <summary>android.permission.ACCESS_NETWORK_STATE</summary>
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";

            /// <summary>android.permission.ACCESS_WIFI_STATE</summary>
            public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";

            /// <summary>android.permission.ACTIVITY_RECOGNITION</summary>
            public const string ActivityRecognition = "android.permission.ACTIVITY_RECOGNITION";

            /// <summary>android.permission.BLUETOOTH</summary>
            public const string Bluetooth = "android.permission.BLUETOOTH";

            /// <summary>android.permission.BLUETOOTH_ADMIN</summary>
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";

            /// <summary>android.permission.BLUETOOTH_CONNECT</summary>
            public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";

            /// <summary>android.permission.BLUETOOTH_SCAN</summary>
            public const string BluetoothScan = "android.permission.BLUETOOTH_SCAN";

            /// <summary>android.permission.CAMERA</summary>
            public const string Camera = "android.permission.CAMERA";

            /// <summary>android.permission.INTERNET</summary>
            public const string Internet = "android.permission.INTERNET";

            /// <summary>android.permission.POST_NOTIFICATIONS</summary>
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";

            /// <summary>android.permission.READ_PHONE_STATE</summary>
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";

            /// <summary>android.permission.RECEIVE_BOOT_COMPLETED</summary>
            public const string ReceiveBootCompleted = "android.permission.RECEIVE_BOOT_COMPLETED";

            /// <summary>android.permission.USE_BIOMETRIC</summary>
            public const string UseBiometric = "android.permission.USE_BIOMETRIC";

            /// <summary>android.permission.VIBRATE</summary>
            public const string Vibrate = "android.permission.VIBRATE";

            /// <summary>android.permission.WAKE_LOCK</summary>
            public const string WakeLock = "android.permission.WAKE_LOCK";

            /// <summary>android.permission.WRITE_EXTERNAL_STORAGE</summary>
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
