/*
 * Picks the GATT callback class for a reader according to the kind of service that was found, and
 * hands it the matched service and reader details. An unrecognised kind, or a constructor that
 * throws, leaves the result null, so callers must check for null.
 */
using Android.Bluetooth;
using quabeRa.Helper;
using static quabeRa.Helper.DroidUtilities;
using quabeRa.Model;
using alraVo.Common;
using System;

namespace quabeRa.BleHelper
{
    public class KPBLEGattCallbackFactory
    {
        public static BluetoothGattCallback GetInstance(int serviceDiscovered, BluetoothGattService requiredService, BleReaderDetails readerObj)
        {
            BluetoothGattCallback instance = null;
            try
            {
                // Casting an int to the enum never throws. A value outside the three cases matches
                // nothing and leaves instance null.
                switch ((ServiceDiscovered)serviceDiscovered)
                {
                    case ServiceDiscovered.LEGACY:
                        instance = new KPBLELegacyGattCallback(requiredService, readerObj);
                        break;
                    case ServiceDiscovered.PKOC:
                        instance = new KPBLEPKOCGattCallback(requiredService, readerObj);
                        break;
                    case ServiceDiscovered.PKOCECDH:
                        instance = new BleGattCallbackPKOCECDH(requiredService, readerObj);
                        break;
                }
                return instance;
            }
            catch (Exception ex)
            {
                // Instance is assigned only after a constructor returns, so an exception here
                // means null is returned below.
                LogAnalytics("GetInstance : " + "KPBLEGattCallbackFactory", ex.Message, LogType.Exception);
            }
            return instance;
        }

    }
}
