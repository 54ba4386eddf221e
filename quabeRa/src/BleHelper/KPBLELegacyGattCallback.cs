/*
 * Drives a legacy reader once its services are discovered. It finds the credential characteristic
 * on the service chosen before connecting, builds the credential bytes for the device address and
 * signal strength, writes them, and passes the reader on for further processing. A missing
 * characteristic or missing data disconnects the link instead. Write results go to a shared
 * handler, together with the reader details stored at construction.
 */
using Android.Bluetooth;
using alraVo.Common;
using quabeRa.Helper;
using quabeRa.Model;
using Java.Util;
using System;
using static quabeRa.Helper.DroidBleService;
using static quabeRa.Helper.DroidUtilities;
using Constants = quabeRa.Helper.Constants;

namespace quabeRa.BleHelper
{
    public class KPBLELegacyGattCallback : KPBLEReadersGattCallback
    {
        private BluetoothGattService requiredService;
        private BleReaderDetails readerObj;

        public KPBLELegacyGattCallback(BluetoothGattService requiredService, BleReaderDetails bleReaderDetails) : base(bleReaderDetails)
        {
            this.requiredService = requiredService;
            readerObj = bleReaderDetails;
        }
        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            try
            {
                // The service given to the constructor is used here; it is not looked up again
                // through gatt.
                BluetoothGattCharacteristic sTestcharacteristic = requiredService.GetCharacteristic(UUID.FromString(Constants.CredentialCharacteristicUuid));
                if (sTestcharacteristic == null)
                {
                    LogAnalytics(DroidLogMethod.ONSERVICESDISCOVERED, DroidLogMessages.CHARACTERISTICSNULL, LogType.Info);
                    DisconnectGatt(gatt);
                    return;
                }
                ElevatorDetails elevator;
                // ActionRssi is narrowed to short for the call, which also returns the elevator
                // details that ProcessReader needs.
                byte[] sTestdata = GetCharacteristicData(gatt.Device.Address, (short)ActionRssi, out elevator);

                if (sTestdata == null)
                {
                    LogAnalytics(DroidLogMethod.ONSERVICESDISCOVERED, DroidLogMessages.CHARACTERISTICSDATANULL, LogType.Info);
                    DisconnectGatt(gatt);
                    return;
                }
                sTestcharacteristic.SetValue(sTestdata);
                LogAnalytics(DroidLogMethod.ONSERVICESDISCOVERED, DroidLogMessages.CHARACTERISTICWRITTEN, LogType.Info);
                // On Android the write is queued rather than finished, so ProcessReader runs
                // before the result arrives in OnCharacteristicWrite.
                gatt.WriteCharacteristic(sTestcharacteristic);
                ProcessReader(gatt,elevator);
              
            }
            catch (Exception ex)
            {
                LogAnalytics("OnServicesDiscovered", ex.Message, LogType.Exception);
            }
        }
        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {  
            // Every write outcome, including a failed status, goes to the shared handler along
            // with this reader's stored details.
            CharacteristicWrite(gatt, characteristic, status, readerObj);
        }
    }

}
