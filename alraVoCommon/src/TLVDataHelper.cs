/*
 * Builds and parses type-length-value byte records for GATT data and assembles
 * manufacturer-specific advertising payloads. Encoding goes through the GetTLV overloads, where
 * each record is one type byte, one length byte and the value; parsing goes through GetValue and
 * GetValues, which walk records placed back to back. The payload builders start from
 * createManufacturerDataBytes, which yields a one-byte base type and manufacturer bytes decoded
 * from hex, and then append a TLV built from credential, key or command bytes. GetActionTLVCodes
 * and CreatingHexstringForCredential produce standalone pieces: a three-byte action record and a
 * 64-digit credential hex string.
 */
using Galdarix.Ble.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace alraVo.Common
{
    public static class TLVDataHelper
    {
        /// <summary>
        /// The length is stored in one byte, so a value longer than 255 bytes has its length cut to
        /// the low 8 bits while all its value bytes are still copied.
        /// </summary>
        public static byte[] GetTLV(GATTTypes type, byte[] pkBytes)
        {
            var result = new byte[pkBytes.Length + 2];
            result[0] = (byte)type;
            result[1] = (byte)pkBytes.Length;
            Array.Copy(pkBytes, 0, result, 2, pkBytes.Length);
            return result;
        }

        public static byte[] GetTLV(MSTypes type, byte[] data, int credentiallength)
        {
            byte[] result;
            // These three types carry a two-byte credential length in front of the value, and the
            // length byte counts those two bytes as well.
            if (type == MSTypes.WIRE ||
                type == MSTypes.ManufacturerSpecificDataWithDirectOrDoorCredentialAppTLVDataWithCredentialLength ||
                type == MSTypes.ManufacturerSpecificDataWithDirectOrDoorCredentialAppTLVDataWithCredentialLengthEncrypted)
            {
                result = new byte[data.Length + 4];
                result[0] = (byte)type;
                result[1] = (byte)(data.Length + 2);
                // After reversal on little-endian hosts the bytes are big-endian, so indexes 2 and
                // 3 hold the low 16 bits. For example, credentiallength 256 with 32 data bytes
                // gives the type, 34, 0x01, 0x00, then the data.
                var credlenbytes = BitConverter.GetBytes(credentiallength);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(credlenbytes);
                }
                result[2] = credlenbytes[2];
                result[3] = credlenbytes[3];
                Array.Copy(data, 0, result, 4, data.Length);
            }
            else
            {
                result = new byte[data.Length + 2];
                result[0] = (byte)type;
                result[1] = (byte)data.Length;
                Array.Copy(data, 0, result, 2, data.Length);
            }

            return result;
        }

        /// <summary>
        /// The type that decides copying is read from pkBytes[0]. The result always has the
        /// declared length, but value bytes are copied only for the four listed types; any other
        /// type comes back zero-filled.
        /// </summary>
        public static byte[] GetValue(byte[] pkBytes, GATTTypes gATTTypes)
        {
            gATTTypes = (GATTTypes)pkBytes[0];
            int length = pkBytes[1];
            byte[] result = new byte[length];
            if (gATTTypes == GATTTypes.PasskeyData ||
                gATTTypes == GATTTypes.AppIdentifierTypeData ||
                gATTTypes == GATTTypes.ENTRY_LOCKOUT ||
                gATTTypes == GATTTypes.UTF8S_USER_NAME
                )
            {
                Array.Copy(pkBytes, 2, result, 0, length);
            }
            return result;

        }

        /// <summary>
        /// Parses one record at the start of pkBytes and ignores any bytes past the declared
        /// length. For types outside the list, Data is a zero-filled array of the declared length,
        /// which still lets GetValues step over the record. For listed types, fewer value bytes
        /// than declared make Array.Copy throw.
        /// </summary>
        public static GATTTypeData GetValue(byte[] pkBytes)
        {
            GATTTypes gatType = (GATTTypes)pkBytes[0];
            int length = pkBytes[1];
            byte[] dataValue = new byte[length];
            if (gatType == GATTTypes.MATCH_KEY ||
                gatType == GATTTypes.REQUEST_PARAMS ||
                gatType == GATTTypes.MyRed_Nonce ||
                gatType == GATTTypes.MyRed_EncryptedCredential ||
                gatType == GATTTypes.PasskeyData ||
                gatType == GATTTypes.SIGNATURE ||
                gatType == GATTTypes.AppIdentifierTypeData ||
                gatType == GATTTypes.Reader_Public_Key_ID ||
                gatType == GATTTypes.ENTRY_LOCKOUT)
            {
                Array.Copy(pkBytes, 2, dataValue, 0, length);
            }

            return new GATTTypeData { GATTType = gatType, Data = dataValue };
        }

        /// <summary>
        /// Walks back-to-back records by parsing at the current offset and advancing by the value
        /// length plus 2; records with 2 and then 1 value bytes move start from 0 to 4 to 7. The
        /// loop runs at least once, so data needs at least two bytes.
        /// </summary>
        public static List<GATTTypeData> GetValues(byte[] data)
        {
            var answer = new List<GATTTypeData>();
            int start = 0;
            do
            {
                // GetValue reads from index 0, so the remainder is copied into a fresh array on
                // each pass.
                byte[] arr = new byte[data.Length - start];
                Array.Copy(data, start, arr, 0, data.Length - start);
                var item = GetValue(arr);
                answer.Add(item);
                start = start + item.Data.Length + 2;
            }
            while (start < data.Length);
            return answer;
        }

        /// <summary>
        /// The payload is the base type byte, then the manufacturer bytes, then a WIRE TLV that
        /// carries CredentialLength ahead of the credential; the result is also printed as hex.
        /// </summary>
        public static byte[] CreateMSTypeTLVData(byte[] Credential, int CredentialLength, string ManufactureStr)
        {
            createManufacturerDataBytes(ManufactureStr, out byte[] msdata, out byte[] baseMSType, out byte[] manufacturerNumber);

            byte[] data = Credential;
            byte[] dataBytes = TLVDataHelper.GetTLV(MSTypes.WIRE, data, CredentialLength);

            msdata = baseMSType.Concat(manufacturerNumber).Concat(dataBytes).ToArray();
            System.Console.WriteLine(CommonHelper.ByteArrayToHexString(msdata));
            return msdata;
        }

        /// <summary>
        /// Left-fills the credential with random bytes up to 32 bytes before building the WIRE
        /// payload, so a 20-byte credential gets 12 random bytes in front. A credential longer than
        /// 32 bytes makes the array size negative and throws. CredentialLength is passed through
        /// unchanged.
        /// </summary>
        public static byte[] AddrandomBytesToCredential(byte[] Credential, int CredentialLength, string ManufactureStr)
        {
            var rnd = RandomNumberGenerator.Create();
            Byte[] b = new Byte[32 - Credential.Length];
            rnd.GetBytes(b);
            Console.WriteLine(b);
            byte[] data = CommonHelper.Combine(b, Credential);
            return CreateMSTypeTLVData(data, CredentialLength, ManufactureStr);
        }

        /// <summary>
        /// Produces the encrypted type byte, then 0x01 and 0x01, then the encrypted bytes
        /// unchanged; no length field covers the encrypted part.
        /// </summary>
        public static byte[] CreateEncryptedTLVTypeData(byte[] encryptedData)
        {
            byte[] zeroBytes = new byte[1];
            byte[] baseEncryptedTypeBytesArray = new byte[1] { (byte)MSTypes.ManufacturerSpecificDataWithDirectOrDoorCredentialAppTLVDataWithCredentialLengthEncrypted };
            byte[] manufacturerLengthBytes = new byte[1] { 0x01 };
            byte[] manufacturerBytes = new byte[1] { 0x01 };

            return baseEncryptedTypeBytesArray.Concat(manufacturerLengthBytes).Concat(manufacturerBytes).Concat(encryptedData).ToArray();

        }

        /// <summary>
        /// Builds the header shared by the payload builders; msdata is only a placeholder that
        /// callers replace.
        /// </summary>
        private static void createManufacturerDataBytes(string ManufactureStr, out byte[] msdata, out byte[] baseMSType, out byte[] manufacturerNumber)
        {
            msdata = new byte[1];

            baseMSType = new byte[1];
            baseMSType[0] = (byte)(MSTypes.ManufacturerSpecificDataApple | MSTypes.ManufacturerSpecificDataFixedFirstBitNumber);

            // ManufactureStr is hex text, and an odd total length shifts every digit: "ABC" gives
            // "03ABC", which decodes to {0x00, 0x3A, 0xBC}.
            string manufacturerNumberStr = "03" + ManufactureStr; //03 - Length;

            manufacturerNumber = CommonHelper.HexStringToByteArray(manufacturerNumberStr);
        }

        public static byte[] CreateMSTypeTLVDataForDestinationElevatorKiosk(byte[] publicKey, byte[] hashedBytes, int destinationFloorNumber, string ManufactureStr)
        {
            createManufacturerDataBytes(ManufactureStr, out byte[] msdata, out byte[] baseMSType, out byte[] manufacturerNumber);

            var publicKey8LastBytes = new byte[8];
            // Takes 8 bytes starting 40 bytes before the end of publicKey, so publicKey needs at
            // least 40 bytes.
            Array.Copy(publicKey, publicKey.Length - 40, publicKey8LastBytes, 0, 8);

            // A non-negative floor adds one leading byte, and Convert.ToByte throws for floors
            // above 239.
            if (destinationFloorNumber >= 0)
            {
                int floorNumberBytes = destinationFloorNumber + 16; //Floor1=0x10,Floor2=0x11,Floor3=0x12
                publicKey8LastBytes = (new byte[1] { Convert.ToByte(floorNumberBytes) }).Concat(publicKey8LastBytes).ToArray();
            }

            // Random bytes fill the part ahead of the floor and key bytes so the XOR input matches
            // hashedBytes in length. With 32 hashed bytes and floor 0, that is 23 random bytes,
            // then 0x10, then the 8 key bytes. A hashedBytes shorter than 8 or 9 bytes makes the
            // size negative and throws.
            int lengthOfFirstByteArray = hashedBytes.Length - publicKey8LastBytes.Length;
            var rnd = RandomNumberGenerator.Create();
            Byte[] b = new Byte[lengthOfFirstByteArray];
            rnd.GetBytes(b);
            var result = CommonHelper.ExclusiveOR((b.Concat(publicKey8LastBytes)).ToArray<byte>(), hashedBytes);
            // 72 and 64 are eight times the 9-byte or 8-byte floor-and-key part.
            var dataBytes = TLVDataHelper.GetTLV(MSTypes.WIRE, result, destinationFloorNumber >= 0 ? 72 : 64);
            msdata = baseMSType.Concat(manufacturerNumber).Concat(dataBytes).ToArray();
            Console.WriteLine(CommonHelper.ByteArrayToHexString(msdata));
            return msdata;
        }

        /// <summary>
        /// Returns the header followed by a three-byte command record: the Odyssey type with the
        /// fixed bit, length 1, and the overlay-reader action.
        /// </summary>
        public static byte[] CreateManufactureSpecificTLVDataForQuadReader(string ManufactureStr)
        {
            byte[] msdata = null;
            createManufacturerDataBytes(ManufactureStr, out msdata, out byte[] baseMSType, out byte[] manufacturerNumber);

            byte[] empty = new byte[1];
            byte[] manufacturerType = new byte[1] { (byte)(MSTypes.OdysseyCommand | MSTypes.ManufacturerSpecificDataFixedFirstBitNumber) };
            byte[] quadCommandLength = new byte[1] { 0x01 };
            byte[] quadCommand = new byte[1] { (byte)(QuadManufactureSpecificDataActionTypes.OverlayReader) };
            return baseMSType.Concat(manufacturerNumber).Concat(manufacturerType).Concat(quadCommandLength).Concat(quadCommand).ToArray();
        }

        /// <summary>
        /// Returns only the base type byte and the manufacturer bytes, with no TLV after them.
        /// </summary>
        public static byte[] CreateMSDAForOSDPReader(string ManufactureStr)
        {
            byte[] msdata = null;
            createManufacturerDataBytes(ManufactureStr, out msdata, out byte[] baseMSType, out byte[] manufacturerNumber);

            byte[] empty = new byte[1];


            return baseMSType.Concat(manufacturerNumber).ToArray();
        }

        /// <summary>
        /// Returns a three-byte record: the ActionKEY type, length 1 and one action value.
        /// entryLockoutCode and seqNo are read only for Alert, and ifIntent only for
        /// DoorCredential.
        /// </summary>
        public static byte[] GetActionTLVCodes(DoorAction doorAction, bool ifIntent, EntryLockoutCode entryLockoutCode, int seqNo)
        {
            //Mkmapp Type
            byte[] empty = new byte[1];
            byte[] manufacturerType = new byte[1] { (byte)TLVMkmAppType.ActionKEY };
            byte[] actionKEYLength = new byte[1] { 0x01 };
            byte[] actionKEY = new byte[1];

            switch (doorAction)
            {
                case DoorAction.None:
                    actionKEY[0] = (byte)(DoorActionTypes.None); //Meets no special criteria (only for quad readers)
                    break;
                case DoorAction.Presence:
                    actionKEY[0] = (byte)(DoorActionTypes.PresenceAssertionOrPCOK);
                    break;

                case DoorAction.DoorCredential:
                    if (ifIntent)
                    {
                        actionKEY[0] = (byte)(DoorActionTypes.Intent);
                    }
                    else
                    {
                        actionKEY[0] = (byte)(DoorActionTypes.None);
                    }
                    break;
                case DoorAction.Alert:
                    // For Alert the value is built bit by bit: the lockout code goes in the low
                    // three bits (2, 3 or 4, otherwise 0) and seqNo goes in bits 3 and 4. A soft
                    // lock with seqNo 2 gives 2 | 16 = 0x12; a seqNo outside 0 to 3 leaves those
                    // bits clear.
                    int seqNoBits = 0;
                    switch (entryLockoutCode)
                    {
                        case EntryLockoutCode.Lockout_SoftLockAttempt:
                            seqNoBits = 2;
                            break;
                        case EntryLockoutCode.Lockout_HardLockAttempt:
                            seqNoBits = 3;
                            break;
                        case EntryLockoutCode.Lockout_TempLockAttempt:
                            seqNoBits = 4;
                            break;
                        default:
                            break;
                    }
                    if (seqNo == 0)
                    {
                        seqNoBits = seqNoBits | (0 << 3);
                    }
                    else if (seqNo == 1)
                    {
                        seqNoBits = seqNoBits | (1 << 3);
                    }
                    else if (seqNo == 2)
                    {
                        seqNoBits = seqNoBits | (2 << 3);
                    }
                    else if (seqNo == 3)
                    {
                        seqNoBits = seqNoBits | (3 << 3);
                    }
                    var actionKEYValue = Convert.ToByte(seqNoBits);
                    actionKEY[0] = actionKEYValue;
                    break;
                case DoorAction.AlertUrgent:
                    actionKEY[0] = (byte)(DoorActionTypes.ContinuousWarningTone); //client Lock release
                    break;
                case DoorAction.AlertCancel:
                    actionKEY[0] = (byte)(DoorActionTypes.CancelContinuousWarningAlert); //client Lock release
                    break;
                case DoorAction.Intent:
                    actionKEY[0] = (byte)(DoorActionTypes.Intent);
                    break;
                case DoorAction.HandsFreeElevator:
                    actionKEY[0] = (byte)(DoorActionTypes.ElevatorKiosk);// Client React/UI action
                    break;
                default:
                    actionKEY[0] = (byte)(DoorActionTypes.None); //Meets no special criteria (only for quad readers)
                    break;
            }

            //Append all the tlvs.


            return manufacturerType.Concat(actionKEYLength).Concat(actionKEY).ToArray();
        }

        /// <summary>
        /// Builds a 32-byte block of 20 zero bytes followed by the three values as 4-byte
        /// big-endian fields at offsets 20, 24 and 28. It prints the block in uppercase and returns
        /// it as 64 lowercase hex digits, so cardnumber 1 makes the string end in "00000001".
        /// </summary>
        public static string CreatingHexstringForCredential(uint citycode, uint offlicode, uint cardnumber)
        {
            byte[] arr32 = new byte[32];
            Array.Clear(arr32, 0, 20);// First 20 Bytes are gona be ZERO!

            byte[] temp1 = BitConverter.GetBytes(citycode);
            // The reversal is unconditional, so the big-endian order holds only on little-endian
            // hosts.
            Array.Reverse(temp1);

            Array.Copy(temp1, 0, arr32, 20, 4);

            byte[] temp2 = BitConverter.GetBytes(offlicode);
            Array.Reverse(temp2);

            Array.Copy(temp2, 0, arr32, 24, 4);

            byte[] temp3 = BitConverter.GetBytes(cardnumber);
            Array.Reverse(temp3);

            Array.Copy(temp3, 0, arr32, 28, 4);

            Console.WriteLine("un-obfuscated 32 bytes credential");
            foreach (byte b1 in arr32)
                Console.Write("{0:X2} ", b1);
            Console.WriteLine();
            return CommonHelper.ByteArrayToHexString(arr32);
        }
    }
}
