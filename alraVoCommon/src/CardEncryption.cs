/*
 * Builds the 20-byte payload that is written to a BLE GATT characteristic. Each
 * GetGattCharacteristicData overload follows the same path. It takes 4 time bytes (from
 * GetTimeByte or the reader details) and builds a 16-byte block, either from the credential string
 * or from the first two time bytes. It then encrypts that block with AES under the BLE key, after
 * XOR-ing the key's last 4 bytes with the time bytes. Two time bytes, an action code and a
 * trailing RSSI or floor byte are appended. The hex helpers parse GUID-like strings by skipping
 * every non-hex character, so dashes and braces have no effect.
 */
using Galdarix.Ble.DataContracts;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace alraVo.Common
{
    /// <summary>
    /// Holds no state; every method is static and works only on its arguments and fresh arrays.
    /// </summary>
    public static class CardEncryption
    {
        /// <summary>
        /// timeBytes must hold at least 4 bytes and bleKey should yield 16 bytes. Bytes 0-15 are
        /// the cipher block, 16-17 are timeBytes[1] then timeBytes[0], 18 is the action code and 19
        /// is the RSSI.
        /// </summary>
        public static byte[] GetGattCharacteristicData(byte[] timeBytes, string virtualCard, string bleKey, short rssi, DoorAction Action, EntryLockoutCode entryLockoutCode, int seqNo, bool intent, bool vkkFlag)
        {
            int actionBit = 0;
            // The same vkkFlag should be used when timeBytes came from GetTimeByte, so that the
            // plaintext repeats the random bytes written there.
            byte[] virtualCardBytes = VirtualCard(timeBytes, virtualCard, vkkFlag);
            // A fresh array is parsed on each call, so the XOR below changes only this call's copy
            // of the key.
            byte[] bleKeyBytes = ConvertKeyGuidToByteArray(bleKey);
            byte[] bleData = new byte[20];
            byte[] paddedTimeBytes = new byte[8];

            // Positions 4-7 repeat 0-3, and only 4-7 are read, so key byte 12+k is XOR-ed with
            // timeBytes[k].
            paddedTimeBytes[0] = timeBytes[0];
            paddedTimeBytes[1] = timeBytes[1];
            paddedTimeBytes[2] = timeBytes[2];
            paddedTimeBytes[3] = timeBytes[3];
            paddedTimeBytes[4] = timeBytes[0];
            paddedTimeBytes[5] = timeBytes[1];
            paddedTimeBytes[6] = timeBytes[2];
            paddedTimeBytes[7] = timeBytes[3];

            // Key bytes 0-11 stay as parsed and the last four vary with the time bytes. For
            // example, a key byte 0x10 XOR a time byte 0x05 gives 0x15.
            bleKeyBytes[12] = (byte)(bleKeyBytes[12] ^ paddedTimeBytes[4]);
            bleKeyBytes[13] = (byte)(bleKeyBytes[13] ^ paddedTimeBytes[5]);
            bleKeyBytes[14] = (byte)(bleKeyBytes[14] ^ paddedTimeBytes[6]);
            bleKeyBytes[15] = (byte)(bleKeyBytes[15] ^ paddedTimeBytes[7]);
            // Encryptor returns 20 bytes with 16-19 zeroed, and the lines below fill those four.
            bleData = Encryptor(bleKeyBytes, virtualCardBytes);
            // The two low time bytes go out in swapped order, and bytes 2-3 of the time are not
            // sent.
            bleData[16] = timeBytes[1];
            bleData[17] = timeBytes[0];

            // Action codes are Presence 0, DoorCredential 1 (or 5 when intent is set), Alert 2-4
            // plus sequence bits, and Intent 5; any other action leaves 0.
            switch (Action) {
            case DoorAction.Alert:

                // A lockout code other than the three listed leaves a base of 0. The sequence
                // number then sets bits 3-4 (seqNo times 8), so FullLockout with seqNo 2 gives 4 |
                // 16 = 20; a seqNo outside 0-3 adds nothing.
                switch (entryLockoutCode) {
                case EntryLockoutCode.EntryOnlyLockout:
                    actionBit = 2;
                    break;
                case EntryLockoutCode.ExitOnlyLockout:
                    actionBit = 3;
                    break;
                case EntryLockoutCode.FullLockout:
                    actionBit = 4;
                    break;
                default:
                    break;
                }

                // alert multiple at the same time will be duplicated by firmware, adding the a 2 bit incrementing number to the action bit to prevent the dupes.
                if (seqNo == 0)
                    actionBit |= 0;
                else if (seqNo == 1)
                    actionBit |= 8;
                else if (seqNo == 2)
                    actionBit |= 16;
                else if (seqNo == 3)
                    actionBit |= 24;
                break;
            case DoorAction.DoorCredential:
                if (intent)
                    actionBit = 5;
                else
                    actionBit = 1;
                break;
            case DoorAction.Presence:
                actionBit = 0;
                break;
            case DoorAction.Intent:
                actionBit = 5;
                break;
            default:
                break;
            }
            // Adding action byte
            byte actionByte = Convert.ToByte(actionBit);
            // Every code assigned above fits in a byte, so the conversion cannot overflow here.
            bleData[18] = actionByte;
            // Adding rssi value byte
            sbyte rssiValue = Convert.ToSByte(rssi);
            // The signed value is stored as its two's-complement byte, so -60 becomes 196 (0xC4).
            // Convert.ToSByte throws OverflowException for an rssi outside -128 to 127.
            bleData[19] = (byte)rssiValue;
            return bleData;
        }

        /// <summary>
        /// Encrypts one 16-byte block and returns it in a 20-byte array whose tail is left zero for
        /// the caller. The IV is 16 zero bytes.
        /// </summary>
        private static byte[] Encryptor(byte[] bleKeyBytes, byte[] cred)
        {
            byte[] encryptedBytes = new byte[20];
            // The default Rijndael block size is 128 bits, and a 16-byte key gives AES-128.
            RijndaelManaged aes = new RijndaelManaged();
            aes.Key = bleKeyBytes;
            aes.IV = new byte[16];
            using (var ms = new MemoryStream())
            {
                using (var cs = aes.CreateEncryptor(aes.Key, aes.IV))
                {
                    using (var cryptoWriter = new CryptoStream(ms, cs, CryptoStreamMode.Write))
                    {
                        cryptoWriter.Write(cred, 0, cred.Length);
                        // With the default PKCS7 padding, a 16-byte input yields two cipher
                        // blocks, so the flush must run before ToArray.
                        cryptoWriter.FlushFinalBlock();
                        // Only the first block is kept; in CBC mode it depends only on the
                        // credential block, the key and the IV, not on the padding block.
                        Array.Copy(ms.ToArray(), 0, encryptedBytes, 0, 16);
                    }
                }
            }
            return encryptedBytes;
        }

        /// <summary>
        /// Returns 4 bytes holding the whole seconds since the Unix epoch.
        /// </summary>
        public static byte[] GetTimeByte(bool vkkFlag)
        {
            DateTime now = DateTime.UtcNow;
            var version = (now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            // BitConverter uses the machine's byte order, so on little-endian hardware byte 0 is
            // the least significant and changes every second.
            byte[] timeBytes = BitConverter.GetBytes((Int32)(version.TotalSeconds));

            // In VKK mode the two low bytes are replaced by random ones and bytes 2-3 keep the
            // time. VirtualCard and the payload then carry these random bytes.
            if (vkkFlag) {
                var randomBytes = new byte[2];
                using (var rng = RandomNumberGenerator.Create()) {
                    rng.GetBytes(randomBytes);
                }
                timeBytes[0] = randomBytes[0];
                timeBytes[1] = randomBytes[1];
            }

            return timeBytes;
        }

        /// <summary>
        /// Returns the 16-byte plaintext block.
        /// </summary>
        private static byte[] VirtualCard(byte[] timeBytes, string virtualCard, bool vkkFlag)
        {
            var sixteenBytes = new byte[16];
            if (vkkFlag) {
                // Eight repetitions of the pair, so time bytes 0xAB,0xCD give AB CD AB CD ...
                // across 16 bytes.
                for (int i = 0; i < 16; i += 2) {
                    sixteenBytes[i] = timeBytes[0];
                    sixteenBytes[i + 1] = timeBytes[1];
                }
            }
            else {
                // Replaces the zeroed array with the parsed credential.
                sixteenBytes = ConvertCredentialToBytes(virtualCard);
            }
            return sixteenBytes;
        }

        /// <summary>
        /// Formats as a brace list, for example {0x01,0xAB}; an empty array gives {}.
        /// </summary>
        public static string BytesToHexString(byte[] bytes)
        {
            string[] hex = new string[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                hex[i] = "0x" + bytes[i].ToString("X2");
            }
            return "{" + String.Join(",", hex) + "}";
        }

        /// <summary>
        /// Reads hex digits in groups of eight as 32-bit numbers, filling arrLongs from index 3
        /// down. A trailing partial group is ignored and unfilled slots stay zero. More than 32
        /// digits runs next below 0 and throws.
        /// </summary>
        private static byte[] ConvertCredentialToBytes(string strguid)
        {
            StringBuilder sbHexString = new StringBuilder();

            UInt64[] arrLongs = new UInt64[4];
            int next = 4;

            foreach (char ch in strguid) {
                if (IsHexChar(ch)) {
                    sbHexString.Append(ch);
                    if (sbHexString.Length == 8) {
                        // Tracing "00112233-4455-6677-8899-aabbccddeeff": arrLongs becomes
                        // [ccddeeff, 8899aabb, 44556677, 00112233].
                        arrLongs[--next] = Convert.ToUInt32(sbHexString.ToString(), 16);
                        sbHexString.Clear();
                    }
                }
            }
            byte[] arrChars = new byte[16];
            // With that input the bytes come out FF EE DD CC BB AA 99 88 77 66 55 44 33 22 11 00,
            // the full reverse of the string's byte order.
            ConvertLongArrToCharArr(arrLongs, arrChars);

            return arrChars;
        }
        /// <summary>
        /// Turns each pair of hex digits into one byte in string order, skipping dashes and other
        /// non-hex characters. Fewer than 32 digits leaves trailing zero bytes and an odd last
        /// digit is dropped. More than 32 digits pushes bytecounter past 15 and throws.
        /// </summary>
        public static byte[] ConvertKeyGuidToByteArray(string keyGuid)
        {
            byte[] arrbytes = new byte[16];
            StringBuilder sbHexString = new StringBuilder();
            int bytecounter = 0;

            foreach (char ch in keyGuid) {
                if (IsHexChar(ch)) {
                    sbHexString.Append(ch);
                    if (sbHexString.Length == 2) {
                        // Two hex digits always fit in a byte, so Convert.ToByte cannot overflow.
                        arrbytes[bytecounter++] = Convert.ToByte(sbHexString.ToString(), 16);
                        sbHexString.Clear();
                    }
                }
            }
            return arrbytes;
        }
        /// <summary>
        /// Only ASCII digits and a-f or A-F count; any other character is skipped by the parsers.
        /// </summary>
        private static bool IsHexChar(char ch)
        {
            return ((ch >= '0' && ch <= '9') ||
                    (ch >= 'a' && ch <= 'f') ||
                    (ch >= 'A' && ch <= 'F'));
        }

        /// <summary>
        /// Writes the low 32 bits of each element, least significant byte first, into the 4-byte
        /// slot j*4.
        /// </summary>
        private static void ConvertLongArrToCharArr(UInt64[] arrlong, byte[] arrchar)
        {
            for (int j = 0; j < 4; j++) {
                arrchar[(j * 4) + 3] = (byte)((arrlong[j]) >> 24 & 0xFF);
                arrchar[(j * 4) + 2] = (byte)((arrlong[j]) >> 16 & 0xFF);
                arrchar[(j * 4) + 1] = (byte)((arrlong[j]) >> 8 & 0xFF);
                arrchar[(j * 4) + 0] = (byte)(arrlong[j] & 0xFF);
            }
        }

        /// <summary>
        /// Parses up to 16 bytes and returns them as uppercase hex in reverse byte order with no
        /// dashes. For example, "00112233-..." ending in "eeff" gives a string starting "FFEE" and
        /// ending "3322110"+"0".
        /// </summary>
        public static string ReverseSeviceUuid(string serviceUuid)
        {
            var arrBytes = ConvertKeyGuidToByteArray(serviceUuid);
            var arrString = new string[arrBytes.Length];

            int j = 0;
            for (int i = arrBytes.Length - 1; i >= 0; i--) {
                arrString[j++] = arrBytes[i].ToString("X2");
            }
            return string.Join("", arrString);
        }

        /// <summary>
        /// Same payload as the first overload, but the time bytes, intent, VKK flag and RSSI come
        /// from readerDetails. Here HandsFreeElevator is also handled.
        /// </summary>
        public static byte[] GetGattCharacteristicData(BLEReaderDetails readerDetails, string virtualCard, string bleKey, EntryLockoutCode entryLockoutCode, int seqNo, int destinationFloorNumber, DoorAction Action)
        {
            int actionBit = 0;
            byte[] timeBytes = readerDetails.TimeBytes;
            bool intent = readerDetails.Action;
            // This flag picks the plaintext source in VirtualCard, so it must match how
            // readerDetails.TimeBytes were produced.
            bool VKKGiven = readerDetails.VKKGiven;
            short rssi = readerDetails.EPRSSI;
            byte[] virtualCardBytes = VirtualCard(timeBytes, virtualCard, VKKGiven);
            byte[] bleKeyBytes = ConvertKeyGuidToByteArray(bleKey);
            byte[] bleData = new byte[20];
            byte[] paddedTimeBytes = new byte[8];

            paddedTimeBytes[0] = timeBytes[0];
            paddedTimeBytes[1] = timeBytes[1];
            paddedTimeBytes[2] = timeBytes[2];
            paddedTimeBytes[3] = timeBytes[3];
            paddedTimeBytes[4] = timeBytes[0];
            paddedTimeBytes[5] = timeBytes[1];
            paddedTimeBytes[6] = timeBytes[2];
            paddedTimeBytes[7] = timeBytes[3];

            // The key mixing and encryption match the first overload step for step.
            bleKeyBytes[12] = (byte)(bleKeyBytes[12] ^ paddedTimeBytes[4]);
            bleKeyBytes[13] = (byte)(bleKeyBytes[13] ^ paddedTimeBytes[5]);
            bleKeyBytes[14] = (byte)(bleKeyBytes[14] ^ paddedTimeBytes[6]);
            bleKeyBytes[15] = (byte)(bleKeyBytes[15] ^ paddedTimeBytes[7]);
            bleData = Encryptor(bleKeyBytes, virtualCardBytes);
            bleData[16] = timeBytes[1];
            bleData[17] = timeBytes[0];

            switch (Action) {
                case DoorAction.Alert:

                    switch (entryLockoutCode) {
                        case EntryLockoutCode.EntryOnlyLockout:
                            actionBit = 2;
                            break;
                        case EntryLockoutCode.ExitOnlyLockout:
                            actionBit = 3;
                            break;
                        case EntryLockoutCode.FullLockout:
                            actionBit = 4;
                            break;
                        default:
                            break;
                    }

                    // alert multiple at the same time will be duplicated by firmware, adding the a 2 bit incrementing number to the action bit to prevent the dupes.
                    if (seqNo == 0)
                        actionBit |= 0;
                    else if (seqNo == 1)
                        actionBit |= 8;
                    else if (seqNo == 2)
                        actionBit |= 16;
                    else if (seqNo == 3)
                        actionBit |= 24;
                    break;
                case DoorAction.DoorCredential:
                    if (intent)
                        actionBit = 5;
                    else
                        actionBit = 1;
                    break;
                case DoorAction.Presence:
                    actionBit = 0;
                    break;
                case DoorAction.Intent:
                    actionBit = 5;
                    break;
                // Code 6 also makes byte 19 carry the floor instead of the RSSI.
                case DoorAction.HandsFreeElevator:
                    actionBit = 6;
                    break;
                default:
                    break;
            }
            // Adding action byte
            byte actionByte = Convert.ToByte(actionBit);
            bleData[18] = actionByte;

            // The floor is offset by 16, so floor 3 gives 19. Convert.ToByte throws unless
            // destinationFloorNumber is between -16 and 239.
            if (Action == DoorAction.HandsFreeElevator) {
                int HandsFreeDestinationFloor = destinationFloorNumber + 16;
                bleData[19] = Convert.ToByte(HandsFreeDestinationFloor);
            } else {
                // Adding rssi value byte
                sbyte rssiValue = Convert.ToSByte(rssi);
                bleData[19] = (byte)(rssiValue);
            }

            return bleData;
        }

        /// <summary>
        /// Same as the first overload, plus HandsFreeElevator and its floor byte; the intent and
        /// VKK values are passed in directly.
        /// </summary>
        public static byte[] GetGattCharacteristicData(byte[] timeBytes, string virtualCard, string bleKey, short rssi, DoorAction Action, EntryLockoutCode entryLockoutCode, int seqNo, bool intent, bool vkkFlag, int destinationFloorNumber)
        {
            int actionBit = 0;
            byte[] virtualCardBytes = VirtualCard(timeBytes, virtualCard, vkkFlag);
            byte[] bleKeyBytes = ConvertKeyGuidToByteArray(bleKey);
            byte[] bleData = new byte[20];
            byte[] paddedTimeBytes = new byte[8];

            paddedTimeBytes[0] = timeBytes[0];
            paddedTimeBytes[1] = timeBytes[1];
            paddedTimeBytes[2] = timeBytes[2];
            paddedTimeBytes[3] = timeBytes[3];
            paddedTimeBytes[4] = timeBytes[0];
            paddedTimeBytes[5] = timeBytes[1];
            paddedTimeBytes[6] = timeBytes[2];
            paddedTimeBytes[7] = timeBytes[3];

            bleKeyBytes[12] = (byte)(bleKeyBytes[12] ^ paddedTimeBytes[4]);
            bleKeyBytes[13] = (byte)(bleKeyBytes[13] ^ paddedTimeBytes[5]);
            bleKeyBytes[14] = (byte)(bleKeyBytes[14] ^ paddedTimeBytes[6]);
            bleKeyBytes[15] = (byte)(bleKeyBytes[15] ^ paddedTimeBytes[7]);
            // The key bytes are mixed with timeBytes before this call, as in the other overloads.
            bleData = Encryptor(bleKeyBytes, virtualCardBytes);
            bleData[16] = timeBytes[1];
            bleData[17] = timeBytes[0];

            switch (Action) {
                case DoorAction.Alert:

                    switch (entryLockoutCode) {
                        case EntryLockoutCode.EntryOnlyLockout:
                            actionBit = 2;
                            break;
                        case EntryLockoutCode.ExitOnlyLockout:
                            actionBit = 3;
                            break;
                        case EntryLockoutCode.FullLockout:
                            actionBit = 4;
                            break;
                        default:
                            break;
                    }

                    // alert multiple at the same time will be duplicated by firmware, adding the a 2 bit incrementing number to the action bit to prevent the dupes.
                    if (seqNo == 0)
                        actionBit |= 0;
                    else if (seqNo == 1)
                        actionBit |= 8;
                    else if (seqNo == 2)
                        actionBit |= 16;
                    else if (seqNo == 3)
                        actionBit |= 24;
                    break;
                case DoorAction.DoorCredential:
                    if (intent)
                        actionBit = 5;
                    else
                        actionBit = 1;
                    break;
                case DoorAction.Presence:
                    actionBit = 0;
                    break;
                case DoorAction.Intent:
                    actionBit = 5;
                    break;
                case DoorAction.HandsFreeElevator:
                    actionBit = 6;
                    break;
                default:
                    break;
            }
            // Adding action byte
            byte actionByte = Convert.ToByte(actionBit);
            bleData[18] = actionByte;
            // Floor 0 gives 16. Every other action still sends the RSSI.
            if (Action == DoorAction.HandsFreeElevator) {
                int HandsFreeDestinationFloor = destinationFloorNumber + 16;
                bleData[19] = Convert.ToByte(HandsFreeDestinationFloor);
            } else {
                // Adding rssi value byte
                sbyte rssiValue = Convert.ToSByte(rssi);
                bleData[19] = (byte)rssiValue;
            }
            return bleData;
        }
    }
}
