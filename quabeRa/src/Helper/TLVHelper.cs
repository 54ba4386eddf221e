using alraVo.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
#if __ANDROID__
using Android.Content;
using Android.OS;
using Java.Security;
using Java.Security.Spec;
using Javax.Crypto;
using quabeRa.Model;
using Newtonsoft.Json;
using PerpetualEngine.Storage;

#endif

namespace quabeRa.Helper
{
#if __ANDROID__
    public class TLVHelper
    {
        /// <summary>
        /// Creates TLV data from given parameters
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <returns>bytes[]</returns>
        public static byte[] GetTLV (MSTypes type, byte [] data)
        {
            byte [] value;
            if (type == MSTypes.SendWiegandCredential || type == MSTypes.WiegandCredential || type == MSTypes.WiegandCredentialAccessGranted) {
                value = new byte [data.Length + 4];
                value [0] = ( byte ) type;
                value [1] = ( byte ) ( data.Length + 2 );
                var asBinaryString = string.Join ( string.Empty , data.Select ( x => Convert.ToString ( x , 2 ).PadLeft ( 8 , '0' ) ) );
                var valBytes = BitConverter.GetBytes ((Int16 ) ( asBinaryString.Length - asBinaryString.IndexOf ( "1" ) ) );
                value [2] = valBytes [0];
                value [3] = valBytes [1];
                Array.Copy ( data , 0 , value , 4 , data.Length );
            }
            else {
                value = new byte [data.Length + 2];
                value [0] = ( byte ) type;
                value [1] = ( byte ) data.Length;
                Array.Copy ( data , 0 , value , 2 , data.Length );
            }
            return value;
        }

        /// <summary>
        /// Converts public key in byte[] to Java.Security.Key format
        /// </summary>
        /// <param name="pubKey"></param>
        /// <returns>Key(Public Key)</returns>
        private static IPublicKey getPublicKeyFromBytes (byte[] pubKey)
        {
            try {
                var keyFactory = KeyFactory.GetInstance ( "EC" );
                var encodedKeySpec = new X509EncodedKeySpec ( pubKey );
                return keyFactory.GeneratePublic ( encodedKeySpec );
            } catch (Exception ex) {
                DroidUtilities.LogAnalytics ( "getPublicKeyFromBytes" , ex.Message , LogType.Exception );
            }
            return null;
        }

        public static void PrintByteArray (byte [] array)
        {

            String s = "{";
            for (int i = 0; i < array.Length; i++) {
                s += array [i];
                s += ",";
            }
            s += "}";
        }


        /// <summary>
        /// Generating a shared secret key from device and server public keys.
        /// </summary>
        /// <param name="privateKey"></param>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public static byte [] GenerateSecretKey (IPrivateKey privateKey , IPublicKey publicKey)
        {
            byte [] secretKey;
            try {  
                var ka = KeyAgreement.GetInstance ( "ECDH" );
                ka.Init ( privateKey );
                ka.DoPhase ( publicKey , true );
                var MyKeyX = ka.GenerateSecret ( "AES" );
                DroidUtilities.LogAnalytics ( "KPBLEECDHEGattCallback: generateSecretKey" , Convert.ToString ( MyKeyX ) , LogType.Info );
                secretKey = new byte [32];
                var key = MyKeyX.GetEncoded ();
#pragma warning disable CA5350 // Do Not Use Weak Cryptographic Algorithms
                using (var sha = System.Security.Cryptography.SHA256.Create ()) {
                    secretKey = sha.ComputeHash ( key );
                }
#pragma warning restore CA5350 // Do Not Use Weak Cryptographic Algorithms
                return secretKey;
            } catch (Exception ex) {
                DroidUtilities.LogAnalytics ( "KPBLEECDHEGattCallback: createSecretKeyInBackground" , ex.StackTrace , LogType.Exception );
            }
            return null;
        }

        /// <summary>
        /// Generating key pair(private and public).
        /// </summary>
        /// <returns></returns>
        public static KeyPair GenerateKeyPair ()
        {
            var keyPairGenerator = KeyPairGenerator.GetInstance ( "EC" );
            var ecgps = new ECGenParameterSpec ( "secp256r1" );
            keyPairGenerator.Initialize ( ecgps , new SecureRandom () );
            return keyPairGenerator.GenerateKeyPair ();
        }

        /// <summary>
        /// Get Value from byte[]
        /// GATT type is set Number Encoder type - Hexadecimal Ascii
        /// </summary>
        /// <param name="pkBytes"></param>
        /// <param name="gATTTypes"></param>
        /// <returns>256 bits Public Key Data</returns>
        public static byte [] GetValue (byte [] pkBytes, out GATTTypes gATTTypes)
        {
            if (pkBytes.Length < 2) {
                throw new ArgumentException ( "TLV data must contain a type and a length byte" , nameof ( pkBytes ) );
            }
            gATTTypes = ( GATTTypes ) pkBytes [0];
            var len = pkBytes [1];
            var data = new byte [len];
            switch (gATTTypes) {
            case GATTTypes.DEC:
            case GATTTypes.IsNotified:
            case GATTTypes.HEXA:
            case GATTTypes.BASE64:
                if (len > pkBytes.Length - 2) {
                    throw new ArgumentException ( "TLV length exceeds the available data" , nameof ( pkBytes ) );
                }
                Array.Copy ( pkBytes , 2 , data , 0 , len );
                break;
            }
            return data;
        }

        /// <summary>
        /// Get Value from byte[]
        /// MSTypes
        /// </summary>
        /// <param name="pkBytes"></param>
        /// <returns>256 bits Public Key Data</returns>
        private static MSTypeData getMSValue (byte [] pkBytes)
        {
            if (pkBytes.Length < 2) {
                throw new ArgumentException ( "TLV data must contain a type and a length byte" , nameof ( pkBytes ) );
            }
            var gATTTypes = ( MSTypes ) pkBytes [0];
            var len = pkBytes [1];
            if (len > pkBytes.Length - 2) {
                throw new ArgumentException ( "TLV length exceeds the available data" , nameof ( pkBytes ) );
            }
            var data = new byte [len];
            switch (gATTTypes) {
            case MSTypes.UUID:
            case MSTypes.SlotNumber:
            case MSTypes.Flags:
            case MSTypes.WaveDistance:
            case MSTypes.WiegandCredential:
            case MSTypes.RSSIVaue:
            case MSTypes.AdvertisementName:
            case MSTypes.ProximityUUID:
            case MSTypes.ObfuscationKey:
            case MSTypes.SourceKey:
                Array.Copy ( pkBytes , 2 , data , 0 , len );
                break;
            default:
                Array.Copy ( pkBytes , 2 , data , 0 , len );
                break;
            }
            return new MSTypeData { Data = data , MSType = gATTTypes };
        }

        /// <summary>
        /// Get Values from byte[]
        /// MSTypes
        /// </summary>
        /// <param name="data"></param>
        /// <returns>256 bits Public Key Data</returns>
        private static List<MSTypeData> getMSValues (byte [] data)
        {
            var lstData = new List<MSTypeData> ();
            int startIndex = 0;
            do {
                var myArray = new byte [data.Length - startIndex];
                Array.Copy ( data , startIndex , myArray , 0 , data.Length - startIndex );
                var obj = getMSValue ( myArray );
                lstData.Add ( obj );
                startIndex += obj.Data.Length + 2; // Length(data) + Type(1) + Length (1)
            } while (startIndex < data.Length);
            return lstData;
        }
        public static byte [] CreateMSTypeTLVData (ReaderConfigurationData readerConfigurationData)
        {
            var aa2 = JsonConvert.SerializeObject ( readerConfigurationData );
#pragma warning disable CA1861 // Avoid constant arrays as arguments
            var kid = new byte [1] { 0x80 };
#pragma warning restore CA1861 // Avoid constant arrays as arguments
            var kid1 = CommonHelper.HexStringToByteArray ( "7C55A7" );

            var txPowerByte = ( Int16 ) (22 + readerConfigurationData.TxPower);

            var txPower = GetTLV ( MSTypes.RSSIVaue , new byte [1] { ( byte ) txPowerByte } );

            var slotNumber = GetTLV ( MSTypes.SlotNumber , BitConverter.GetBytes ( readerConfigurationData.ReaderId ) );
            var flags = new byte [2];
            var b = new BitArray ( flags );
            b [12] = readerConfigurationData.IsProxEnabled;
            b [13] = readerConfigurationData.IsBleEnabled;
            b [14] = readerConfigurationData.IsNFCEnabled;
            b [15] = readerConfigurationData.IsWaveEnabled;
            b.CopyTo ( flags , 0 );

            var flags1 = GetTLV ( MSTypes.Flags , flags );

            var ad = GetTLV ( MSTypes.ProximityUUID , readerConfigurationData.AdvertisementUUID.ToByteArray () );
            var ds = GetTLV ( MSTypes.UUID , readerConfigurationData.ServiceUUID.ToByteArray () );
            var tamperWiegandCredential = CommonHelper.HexStringToByteArray ( readerConfigurationData.TamperWiegandCredential );
            var tamperWiegandCredential1 = GetTLV ( MSTypes.WiegandCredential , tamperWiegandCredential );
            var doorOpenWiegandCredential = CommonHelper.HexStringToByteArray ( readerConfigurationData.DoorOpenWiegandCredential );
            var doorOpenWiegandCredential1 = GetTLV ( MSTypes.WiegandCredentialAccessGranted , doorOpenWiegandCredential );
            var waveDistanceValue = GetTLV ( MSTypes.WaveDistance , new byte [1] { Convert.ToByte ( readerConfigurationData.WaveDistancValue ) } );
            var obfuscationGUID = GetTLV ( MSTypes.ObfuscationKey , readerConfigurationData.ObfuscationGUID.ToByteArray () );
            var sourceGUID = GetTLV ( MSTypes.SourceKey , readerConfigurationData.SourceGUID.ToByteArray () );
            var advertisementName = GetTLV ( MSTypes.AdvertisementName , System.Text.Encoding.ASCII.GetBytes ( readerConfigurationData.ReaderName ) );
            return kid.Concat ( kid1 ).Concat ( txPower ).Concat ( slotNumber ).Concat ( flags1 ).Concat ( ad ).Concat ( ds ).Concat ( tamperWiegandCredential1 ).Concat ( doorOpenWiegandCredential1 ).Concat ( waveDistanceValue ).Concat ( obfuscationGUID ).Concat ( sourceGUID ).Concat ( advertisementName ).ToArray ();
        }

        public static byte [] RemoveASNHeaderFromSignature (byte [] signature)
        {
            if (signature.Length == 64)
                return signature;

            const int ASNLength = 4;
            var final = new byte [64];
            var xLength = signature [3];
            var x = new byte [32];
            var startx = ( ( xLength <= 32 ) ? ASNLength : ASNLength + 1 );
            var destStartx = (xLength < 32 ? 32 - xLength : 0);
            var lengthx = xLength > 32 ? 32 : xLength;
            Array.Copy ( signature , startx , x , destStartx , lengthx );

            var yLength = signature [3 + xLength + 2];
            var y = new byte [32];
            var starty = ( ( yLength <= 32 ) ? 3 + xLength + 2 + 1 : 3 + xLength + 2 + 1 + 1 );
            var destStarty = ( yLength < 32 ? 32 - yLength : 0 );
            var lengthy = yLength > 32 ? 32 : yLength;
            Array.Copy ( signature , starty , y , destStarty , lengthy );

            Array.Copy ( x , 0 , final , 0 , x.Length );
            Array.Copy ( y , 0 , final , x.Length , y.Length );
            return final;
        }

        /// <summary>
        /// Converts public key in byte[] to Java.Security.Key format
        /// </summary>
        /// <param name="pubKey"></param>
        /// <returns></returns>
        public static IPublicKey GetPublicKeyFromBytes91B (byte [] pubKey)
        {
            try {
                var a = addASNHeaderToPublicKey ( pubKey);
                var keyFactory = KeyFactory.GetInstance ( "EC" );
                var encodedKeySpec = new X509EncodedKeySpec ( a );
                return keyFactory.GeneratePublic ( encodedKeySpec );
            } catch (Exception ex) {
                DroidUtilities.LogAnalytics ( "GetPublicKeyFromBytes91B" , ex.Message , LogType.Exception );
            }
            return null;
        }

        /// <summary>
        /// Adding the ASN.1 sequence to the 64 bytes signature
        /// (R and S are written as ASN.1 integers, so they may be shorter or longer than 32 bytes each).
        /// </summary>

        /// <param name="signature"></param>
        /// <returns></returns>
        public static byte [] AddASNHeaderInSignature (byte [] signature)
        {

            try {
                if (signature.Length > 64)
                    return signature;

                var rvalue = new byte [32];
                var svalue = new byte [32];
                Array.Copy ( signature , 0 , rvalue , 0 , 32 );
                Array.Copy ( signature , 32 , svalue , 0 , 32 );

                var rrvalue = rvalue.SkipWhile ( x => x == 0 ).ToArray ();
                var ssvalue = svalue.SkipWhile ( x => x == 0 ).ToArray ();

                var r = rrvalue [0];
                var s = ssvalue [0];
                var rLength = ( ( r > 127 ) ? rrvalue.Length + 1 : rrvalue.Length );
                var sLength = ( ( s > 127 ) ? ssvalue.Length + 1 : ssvalue.Length );

                int totalLength = ( 4 + rLength + sLength );

                var final = new byte [6 + rLength + sLength];
                final [0] = 48; // ASN sequence tag
                final [1] = ( byte ) ( totalLength );
                final [2] = 2; // ASN integer tag
                final [3] = ( byte ) rLength;
                if (rLength == 33) {
                    final [4] = 0;
                }
                Array.Copy ( rrvalue , 0 , final , ( r <= 127 ) ? 4 : 5 , rrvalue.Length );

                final [4 + rLength] = 2; //  ASN integer tag
                final [4 + rLength + 1] = ( byte ) sLength;
                if (sLength == 33) {
                    final [4 + rLength + 1 + 1] = 0;
                }
                Array.Copy ( ssvalue , 0 , final , ( s <= 127 ) ? 4 + rLength + 1 + 1 : 4 + rLength + 1 + 1 + 1 , ssvalue.Length );

                return final;
            } catch (Exception ex) {
                var a = ex.Message;
            }
            return null;
        }

        public static ReaderConfigurationData GetMSTypeTLVData (byte [] msTLVData)
        {
            var msData = new ReaderConfigurationData ();
            var msTypeData = getMSValues ( msTLVData );
            foreach (var item in msTypeData) {
                if (item.MSType == MSTypes.ProximityUUID) {
                    msData.AdvertisementUUID = new Guid ( item.Data );
                }
                if (item.MSType == MSTypes.UUID) {
                    msData.ServiceUUID = new Guid ( item.Data );
                }
                if (item.MSType == MSTypes.SlotNumber) {
                    msData.ReaderId = BitConverter.ToInt32 ( item.Data , 0 );
                }
                if (item.MSType == MSTypes.Flags) {

                    var BaValue = new BitArray ( item.Data );
                    msData.IsProxEnabled = BaValue [12];
                    msData.IsBleEnabled = BaValue [13];
                    msData.IsNFCEnabled = BaValue [14];
                    msData.IsWaveEnabled = BaValue [15];
                }
                if (item.MSType == MSTypes.SourceKey) {
                    msData.SourceGUID = new Guid ( item.Data );
                }
                if (item.MSType == MSTypes.ObfuscationKey) {
                    msData.ObfuscationGUID = new Guid ( item.Data );
                }
                if (item.MSType == MSTypes.RSSIVaue) {
                    short val = ( short ) (-22 + item.Data [0]);
                    msData.TxPower = val;
                }
                if (item.MSType == MSTypes.WaveDistance) {
                    msData.WaveDistancValue = item.Data [0];
                }
                if (item.MSType == MSTypes.WiegandCredential) {
                    var dd = new byte [item.Data.Length - 2];
                    Array.Copy ( item.Data , 2 , dd , 0 , item.Data.Length - 2 );
                    msData.TamperWiegandCredential = CommonHelper.ByteArrayToHexString ( dd );
                }
                if (item.MSType == MSTypes.WiegandCredentialAccessGranted) {
                    var dd = new byte [item.Data.Length - 2];
                    Array.Copy ( item.Data , 2 , dd , 0 , item.Data.Length - 2 );
                    msData.DoorOpenWiegandCredential = CommonHelper.ByteArrayToHexString ( dd );
                }
                if (item.MSType == MSTypes.AdvertisementName) {
                    var dd = new byte [item.Data.Length];
                    Array.Copy ( item.Data , 0 , dd , 0 , item.Data.Length );
                    msData.ReaderName = System.Text.Encoding.ASCII.GetString ( dd );
                }
            }

            var bb = JsonConvert.SerializeObject ( msData );
            return msData;
        }

        /// <summary>
        /// Adding the ASN header to the public key bytes
        /// </summary>
        /// <param name="publicKeyArray"></param>
        /// <returns>ASN header added public key</returns>
        private static byte [] addASNHeaderToPublicKey (byte [] publicKeyArray)
        {
            var headerBytes = CommonHelper.HexStringToByteArray ( "3059301306072A8648CE3D020106082A8648CE3D030107034200" );
            return headerBytes.Concat ( publicKeyArray ).ToArray ();
        }

        /// <summary>
        /// Extracting Public Key from 102 bytes gattserver value.
        /// First 26 bytes are ASN header bytes.
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte [] GetUnCompressedPublicKeyBytes (byte [] b)
        {
            byte [] returnObj = null;
            try {
                var header = new byte [26];
                Array.Copy ( b , 0 , header , 0 , 26 );
                returnObj = new byte [65];
                Array.Copy ( b , 26 , returnObj , 0 , 65 );
            } catch (Exception ex) {
                DroidUtilities.LogAnalytics ( "KPBLEPKOCGattCallback: getUnCompressedPublicKeyBytes" , ex.Message , LogType.Exception );
            }
            return returnObj;
        }
        /// <summary>
        /// Removing ASN HEADERS from public key bytes.
        /// </summary>
        /// <param name="pkBytes"></param>
        /// <returns></returns>
        public static byte [] RemoveASNHeaderFromPublicKeyBytes (byte [] pkBytes)
        {
            var ecPoints = new byte [65];
            Array.Copy ( pkBytes , 26 , ecPoints , 0 , 65 );

            return ecPoints;
        }

        /// <summary>
        /// Verifies the given signature with SHA256 encryption with ECDSA Algorithm
        /// </summary>
        /// <param name="signature"></param>
        /// <param name="data"></param>
        /// <param name="pk"></param>
        /// <returns></returns>
        public static bool VerifySignature (byte [] signature , byte [] data , IPublicKey pk)
        {
            var sig = Java.Security.Signature.GetInstance ( "SHA256withECDSA" );
            sig.InitVerify ( pk );
            sig.Update ( data );
            return sig.Verify ( signature );
        }
        public static byte [] GetTLL1VFormatOpenDoorCredentials (byte [] hashedBytes , string doorCredential , string manufacturerNumber , int wiegandCredentialBits)
        {
            try {
                var obfuscatedCredentialsBytes = CommonHelper.ExclusiveOR ( createOpenDoorCredentialBytes ( hashedBytes , doorCredential ) , hashedBytes );
                DroidUtilities.LogAnalytics ( "KPBLEPKOCGattCallback: OnCharacteristicRead - obfuscatedCredentialsBytes" , CommonHelper.ByteArrayToHexString ( obfuscatedCredentialsBytes ) , LogType.Info );

                var data = TLVDataHelper.CreateMSTypeTLVData ( obfuscatedCredentialsBytes , wiegandCredentialBits , manufacturerNumber );
                DroidUtilities.LogAnalytics ( "KPBLEPKOCGattCallback: OnCharacteristicRead - data" , CommonHelper.ByteArrayToHexString ( data ) , LogType.Info );
                return data;
            } catch (Exception ex) {
                DroidUtilities.LogAnalytics ( "KPBLEPKOCGattCallback: getTLL1VFormatOpenDoorCredentials" , ex.Message , LogType.Exception );
            }
            return null;
        }

        private static byte [] createOpenDoorCredentialBytes (byte [] hashedBytes , string doorCredential)
        {
            var openDoorCredentialsBytes = CommonHelper.HexStringToByteArray ( CommonHelper.RemoveExtraCharacterFromString ( doorCredential ) );

            var randomBytesLength = hashedBytes.Length - openDoorCredentialsBytes.Length;
            DroidUtilities.LogAnalytics ( "KPBLEPKOCGattCallback: createOpenDoorCredentialBytes - randomBytesLength" , randomBytesLength.ToString () , LogType.Info );

            var random = System.Security.Cryptography.RandomNumberGenerator.Create ();
            var ramdomBytes = new byte [randomBytesLength];
            DroidUtilities.LogAnalytics ( "KPBLEPKOCGattCallback: createOpenDoorCredentialBytes - ramdomBytes" , CommonHelper.ByteArrayToHexString ( ramdomBytes ) , LogType.Info ); 
            random.GetBytes ( ramdomBytes );
            DroidUtilities.LogAnalytics ( "KPBLEPKOCGattCallback: createOpenDoorCredentialBytes - random" , Convert.ToString ( random ) , LogType.Info );

            return ramdomBytes.Concat ( openDoorCredentialsBytes ).ToArray ();
        }
    }

    public class ReaderConfigurationData
    {

        /// <summary>
        ///Gets the value of the BLE Signal Strength at which the reader will be visible from inside of the room.
        /// </summary>
        public short TxPower { get; set; }
        /// <summary>
        ///Gets the unique ID of the reader for both proximity communications and BLE Advertisement.
        /// </summary>
        public int ReaderId { get; set; }
        /// <summary>
        ///Gets a boolean that describes if the reader is operating using the proximity protocol over UART.
        /// </summary>
        public bool IsProxEnabled { get; set; }
        /// <summary>
        ///Gets a boolean that describes if the reader is operating using BLE.
        /// </summary>
        public bool IsBleEnabled { get; set; }
        /// <summary>
        ///Gets a boolean that describes if the reader is operating using NCF.
        /// </summary>
        public bool IsNFCEnabled { get; set; }
        /// <summary>
        ///Gets a boolean that describes if the reader is operating using Bio-Key Wave.
        /// </summary>
        public bool IsWaveEnabled { get; set; }
        /// <summary>
        ///Gets the UUID announced by this device when BLE is enabled.
        /// </summary>
        public Guid AdvertisementUUID { get; set; }
        /// <summary>
        ///Gets the UUID the mobile device must connect to when BLE is enabled.
        /// </summary>
        public Guid ServiceUUID { get; set; }
        /// <summary>
        ///Gets the credentials that will be sent by the hub if NFC or proximity protocol is engaged. Written in HEX.
        /// </summary>
        public string TamperWiegandCredential { get; set; }
        /// <summary>
        ///Gets the credentials that will be sent by the hub if BLE or Bio-Key Wave is engaged. Written in HEX.
        /// </summary>
        public string DoorOpenWiegandCredential { get; set; }
        /// <summary>
        ///Gets the RSSI value cutoff that the hub will use to disengage with a phone.
        /// </summary>
        public short WaveDistancValue { get; set; }
        /// <summary>
        ///Gets the ObfuscationGUID value to be used when sending and receiving door credentials
        /// </summary>
        public Guid ObfuscationGUID { get; set; }
        /// <summary>
        ///Gets the SourceGUID.
        /// </summary>
        public Guid SourceGUID { get; set; }
        /// <summary>
        ///Gets the Reader Name.
        /// </summary>
        public string ReaderName { get; set; }
    }
    #endif
}
