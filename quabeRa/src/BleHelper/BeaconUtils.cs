/*
 * Builds Android BLE scan filters that match iBeacon-style advertisements by proximity UUID, and
 * parses raw scan records back into UUID, major and minor values. getScanFilter converts the UUID
 * text with UuidToByteArray and places it in a masked manufacturer-data pattern. ParseBeaconData
 * finds the beacon marker bytes and passes that same offset to GetUUID, GetMajor and GetMinor. All
 * members are static and share no state besides the manufacturer ID.
 */
using Android.Bluetooth.LE;
using Java.Util;
using alraVo.Common;
using quabeRa.Helper;
using quabeRa.Model;
using System;

namespace quabeRa.BleHelper
{
    public class BeaconUtils
    {
        //00 11223344556677889900AABBCCDDEEFF 1122 3344 00000000
        //https://en.wikipedia.org/wiki/List_of_Bluetooth_profiles
        //https://developer.apple.com/ibeacon/
        private BeaconUtils()
        {
        }
        /// <summary>
        /// Company identifier passed with the manufacturer data in getScanFilter, so the filter
        /// only matches advertisements that carry this ID.
        /// </summary>
        static int MANUFACTURER_ID = 0x004C; //AppleComputer


        public static ScanFilter getScanFilter(string proximityUUID)
        {
            var scanFilterBuilder = new ScanFilter.Builder();
            var manufacturerData = new byte[23];
            // The mask has the same 23-byte length as the data. Only bytes 2 to 17, where the UUID
            // is copied, must match; the leading two bytes and the trailing five are ignored, so
            // any value there passes.
            var manufacturerDataMask = new byte[]
                        { 0x00, 0x00,  0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
                          0xFF, 0xFF,  0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00,
                          0x00, 0x00,  0x00
            };
            // UUID.FromString throws on malformed text, and nothing here catches it.
            var proximityuuid = UuidToByteArray(UUID.FromString(proximityUUID));
            System.Array.Copy(proximityuuid, 0, manufacturerData, 2, 16);
            scanFilterBuilder.SetManufacturerData(MANUFACTURER_ID, manufacturerData, manufacturerDataMask);
            return scanFilterBuilder.Build();
        }
        public static byte[] UuidToByteArray(UUID uuid)
        {
            // Hex digits come from the hyphen-free string, so a UUID's 36 characters become 32
            // digits and then 16 bytes, in text order.
            string hex = uuid.ToString().Replace("-", "");
            int length = hex.Length;
            byte[] bytes = new byte[length / 2];
            for (int i = 0; i < length; i += 2)
            {
                // Each pair forms one byte, high digit first: "a1" gives (10 << 4) + 1 = 161,
                // which is 0xA1.
                bytes[i / 2] = (byte)((Java.Lang.Character.Digit(hex[i], 16) << 4)
                                            + Java.Lang.Character.Digit(hex[i + 1], 16));
            }
            return bytes;
        }
        public static byte[] integerToByteArray(int value)
        {
            byte[] Value = new byte[2];
            // Big-endian split into two bytes: 300 gives [1, 44] because 300 / 256 = 1 and 300 %
            // 256 = 44. The pair only represents values 0 to 65535.
            Value[0] = (byte)(value / 256);
            Value[1] = (byte)(value % 256);
            return Value;
        }

        /// <summary>
        /// Returns an iBeaconData with IsBeacon false when no marker is found. Index errors from a
        /// short or null array are caught and logged instead of thrown.
        /// </summary>
        public static iBeaconData ParseBeaconData(byte[] data)
        {
          
            int startByte = 2;
            iBeaconData iBeaconData = new iBeaconData();
            iBeaconData.IsBeacon = false;
            try
            {
                // The marker pair 0x02, 0x15 is searched at offsets 4 to 7 (startByte 2 to 5, plus
                // 2). With startByte 5, the UUID sits at data[9..24], major at data[25..26] and
                // minor at data[27..28], so that case needs at least 29 bytes.
                while (startByte <= 5)
                {
                    if (((int)data[startByte + 2] & 0xff) == 0x02 &&
                        ((int)data[startByte + 3] & 0xff) == 0x15)
                    {
                        // yes! This is an iBeacon
                        iBeaconData.IsBeacon = true;
                        iBeaconData.Major = GetMajor(data, startByte);
                        iBeaconData.Minor = GetMinor(data, startByte);
                        iBeaconData.ProximityUUID = GetUUID(data, startByte);
                        
                        break;
                    }
                    startByte++;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ParseBeaconData", ex.Message, LogType.Exception);
            }
            return iBeaconData;
        }

        public static int GetMajor(byte[] data, int startByte)
        {
            // Arrays.CopyOfRange excludes the end index, so exactly two bytes are read. They are
            // read big-endian: 0x01 0x2C gives 1 * 256 + 44 = 300.
            byte[] majorBytes = Java.Util.Arrays.CopyOfRange(data, startByte + 20, startByte + 22);
            return (((int)majorBytes[0] & 0xff) * 0x100) + ((int)majorBytes[1] & 0xff);
        }

        public static int GetMinor(byte[] data, int startByte)
        {
            byte[] minorBytes = Java.Util.Arrays.CopyOfRange(data, startByte + 22, startByte + 24);
            return (((int)minorBytes[0] & 0xff) * 0x100) + ((int)minorBytes[1] & 0xff);
        }

        public static string GetUUID(byte[] data, int startByte)
        {
            byte[] uuidBytes = new byte[16];
            System.Array.Copy(data, startByte + 4, uuidBytes, 0, 16);
            // BitConverter produces uppercase digits separated by hyphens. Removing them leaves 32
            // characters, which the next step regroups 8-4-4-4-12, so the result is uppercase even
            // though UuidToByteArray reads lowercase UUID text.
            string hexString = System.BitConverter.ToString(uuidBytes).Replace("-", "");

            string hyphenatedString = hexString.Substring(0, 8) + "-" +
                    hexString.Substring(8, 4) + "-" +
                    hexString.Substring(12, 4) + "-" +
                    hexString.Substring(16, 4) + "-" +
                    hexString.Substring(20, 12);

            return hyphenatedString;
        }
    }
}
