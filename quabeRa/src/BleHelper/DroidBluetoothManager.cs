/*
 * Gets the Android Bluetooth system service and its adapter through one shared instance, and lets
 * callers release them with Dispose. The private constructor fetches both once. After that, the
 * BluetoothAdapter getter fetches them again whenever the cached adapter field is null. Dispose
 * nulls both fields but leaves the shared instance in place, so the next read of BluetoothAdapter
 * gets them from the system service again.
 */
using System;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.BleHelper
{
    public class DroidBluetoothManager : IDisposable
    {
        public BluetoothManager BluetoothManager { get; private set; }
        private BluetoothAdapter bluetoothAdapter;
        public BluetoothAdapter BluetoothAdapter
        {
            get
            {
                // A null field, as left by Dispose, makes the getter fetch the service and adapter
                // again, so callers should read the property rather than the field.
                if (bluetoothAdapter == null)
                {
                    BluetoothManager = (BluetoothManager)Application.Context.GetSystemService(global::Android.Content.Context.BluetoothService);
                    bluetoothAdapter = BluetoothManager?.Adapter;
                }
                return bluetoothAdapter;
            }
            private set{
                bluetoothAdapter = value;
            }
        }

        private DroidBluetoothManager()
        {
            BluetoothManager = (BluetoothManager)Application.Context.GetSystemService(global::Android.Content.Context.BluetoothService);
            bluetoothAdapter = BluetoothManager?.Adapter;

        }

        private static readonly object bManagerLocker = new object();
        private static DroidBluetoothManager droidBluetoothManager;
        public static DroidBluetoothManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops
                // two threads that both saw null from each building an instance.
                if (droidBluetoothManager == null)
                {
                    lock (bManagerLocker)
                    {
                        if (droidBluetoothManager == null)
                        {
                            droidBluetoothManager = new DroidBluetoothManager();

                        }
                    }
                }
                return droidBluetoothManager;
            }
        }

        /// <summary>
        /// Only the two fields are cleared, not the shared instance, and an exception here is
        /// logged instead of being thrown to the caller.
        /// </summary>
        public void Dispose()
        {
            try
            {
                bluetoothAdapter.Dispose();
                BluetoothManager?.Dispose();
                BluetoothManager = null;
                bluetoothAdapter = null;
            }
            catch (System.Exception ex)
            {
                DroidUtilities.LogAnalytics("DroidBluetoothManager : Dispose", ex.Message, LogType.Exception);
            }
        }
    }
}
