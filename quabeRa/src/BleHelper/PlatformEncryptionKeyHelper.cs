/*
 * Manages one elliptic-curve key pair in the Android keystore and uses it to sign time-based
 * nonces. The static constructor builds the single instance. That constructor derives the key
 * alias from the package name and loads the keystore into static fields, which every other member
 * reads, including the static signing method. Until CreateKeyPair has succeeded,
 * GetDigitalSignature and the key getters return null. GetDigitalSignature hashes a nonce, signs
 * it through SignatureWithoutASN and returns the nonce and the hex signature together. The
 * remaining static helpers convert between bytes and hex and trim a leading header from an encoded
 * public key.
 */
using System;
using Android.OS;
using Android.Security.Keystore;
using Android.Widget;
using AndroidX.Core.Hardware.Fingerprint;
using Java.Security;
using Java.Security.Spec;
using alraVo.Common;
using alraVo.Common.Common;
using quabeRa.Base;
using quabeRa.Helper;
using quabeRa.Model;
using static Android.OS.Build.VERSION;
using static quabeRa.Helper.DroidUtilities;
namespace quabeRa.BleHelper
{
    public class PlatformEncryptionKeyHelper
    {
        const string KEYSTORE_NAME = "AndroidKeyStore";
        /// <summary>
        /// Must agree with the secp256r1 curve used in CreateKeyPair, which is 256 bits.
        /// </summary>
        public int KeySize { get; set; } = 256;
        public static PlatformEncryptionKeyHelper Instance { get; }

        /// <summary>
        /// Package name followed by "androidkeystore"; it names the only entry these methods
        /// create, read or delete.
        /// </summary>
        public static string _keyName = null;
        /// <summary>
        /// Stays null if loading fails in the constructor; later calls then throw inside their try
        /// blocks and return null or false.
        /// </summary>
        public static KeyStore _androidKeyStore = null;
        Android.App.KeyguardManager keyguardManager = null;
        /// <summary>
        /// Runs once, on first use of the type, so static members such as SignatureWithoutASN find
        /// _keyName and _androidKeyStore already set.
        /// </summary>
        static PlatformEncryptionKeyHelper()
        {
            Instance = new PlatformEncryptionKeyHelper();
        }

        private PlatformEncryptionKeyHelper()
        {
            try
            {
                _keyName = $"{(Android.App.Application.Context).PackageName}{KEYSTORE_NAME.ToLowerInvariant()}";
                _androidKeyStore = KeyStore.GetInstance(KEYSTORE_NAME);
                _androidKeyStore.Load((KeyStore.ILoadStoreParameter)null);
                var aliases = _androidKeyStore.Aliases();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Error while creating the instance PlatformEncryptionKeyHelper", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Does nothing below API 23 (M), and any failure is only logged, so callers learn of it
        /// only through the key getters returning null.
        /// </summary>
        public void CreateKeyPair()
        {
            try
            {
                var keyPairGenerator = KeyPairGenerator.GetInstance("EC", KEYSTORE_NAME);
                keyguardManager = (Android.App.KeyguardManager)(ApplicationState.CurrentActivity).GetSystemService(Android.Content.Context.KeyguardService);
                var isSecureDevice = false;
                if ((int)SdkInt >= (int)BuildVersionCodes.M)
                {
                    ECGenParameterSpec ecGenParamSpec = new ECGenParameterSpec("secp256r1");
                    var keyGenSpecBuilder = new
                        KeyGenParameterSpec.Builder(_keyName, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt | KeyStorePurpose.Sign | KeyStorePurpose.Verify);
                    // StrongBox backing is requested only on API 28 (P) and later, and only when
                    // the device reports the StrongBox keystore feature.
                    if ((int)SdkInt >= (int)BuildVersionCodes.P)
                    {
                        if (hasStrongBox())
                        {
                            keyGenSpecBuilder.SetIsStrongBoxBacked(true);
                            LogAnalytics("CreateKeyPair", $"Stored in StrongBox", LogType.Info);
                        }
                        else
                        {
                            LogAnalytics("CreateKeyPair", $"No strongbox supported", LogType.Info);
                        }
                    }
                    keyGenSpecBuilder
                        .SetUserAuthenticationRequired(false) // Allow encrypting without authentication (no fingerprint needed)
                        .SetDigests(KeyProperties.DigestSha256)
                        .SetRandomizedEncryptionRequired(false)
                        .SetKeySize(KeySize)
                        .SetAlgorithmParameterSpec(ecGenParamSpec);
                    keyPairGenerator.Initialize(keyGenSpecBuilder.Build());
                    keyPairGenerator.GenerateKeyPair();
                    LogAnalytics("CreateKeyPair",$"key Generated successfully {(isSecureDevice ? "with" : "without")} secure device", LogType.Info);
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CreateKeyPair", ex.Message, LogType.Exception);
            }
        }

        bool hasStrongBox()
        {
            var state = Android.App.Application.Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureStrongboxKeystore);
            DroidUtilities.LogAnalytics("hasStrongBox", $"has feature strong box key store : {state}", LogType.Info);
            return state;
        }

        /// <summary>
        /// The public key is read from the certificate stored with the pair. The result is null if
        /// the alias is missing, the certificate is absent or an error occurs.
        /// </summary>
        public IKey GetPublicKey()
        {
            try
            {
                if (!_androidKeyStore.ContainsAlias(_keyName))
                {
                    DroidUtilities.LogAnalytics("GetPublicKey", $"Key name doesn't exist.", LogType.Exception);
                    return null;
                }
                DroidUtilities.LogAnalytics("GetPublicKey", $"PublicKey return succesfully", LogType.Info);
                return _androidKeyStore.GetCertificate(_keyName)?.PublicKey;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("GetPublicKey", ex.Message, LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Returns null without logging when no key exists under the alias; no password is passed
        /// for the entry.
        /// </summary>
        public IKey GetPrivateKey()
        {
            try
            {
                if (!_androidKeyStore.ContainsAlias(_keyName))
                {
                    return null;
                }
                return _androidKeyStore.GetKey(_keyName, null);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("GetPrivateKey", ex.Message, LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// True only when an entry existed under the alias and was deleted.
        /// </summary>
        public bool DeleteKey()
        {
            try
            {
                if (!_androidKeyStore.ContainsAlias(_keyName))
                {
                    return false;
                }
                _androidKeyStore.DeleteEntry(_keyName);
                return true;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DeleteKey", ex.Message, LogType.Exception);
            }
            return false;
        }

        /// <summary>
        /// True only when fingerprint hardware is present and at least one fingerprint is enrolled;
        /// any error gives false.
        /// </summary>
        public bool CheckHardwareExists()
        {
            try
            {
                FingerprintManagerCompat fingerprintManager = FingerprintManagerCompat.From(Android.App.Application.Context);
                if (fingerprintManager.IsHardwareDetected && fingerprintManager.HasEnrolledFingerprints)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CheckHardwareExists", ex.Message, LogType.Exception);
            }
            return false;
        }

        /// <summary>
        /// Returns null on any failure, for example when no key pair exists yet.
        /// </summary>
        public DigitalSignatureDetails GetDigitalSignature()
        {
            try
            {
                string epochTime;

                byte[] nonceData;
                var nonce = DateTime.Now;
                nonce = nonce.ToUniversalTime();
                // The nonce is the UTC time in DateTime ticks (100-nanosecond units), written as a
                // decimal string. The exact string that was hashed is also returned as Nonce.
                epochTime = nonce.Ticks.ToString();
                using (var sha256 = System.Security.Cryptography.SHA256.Create())
                {                   
                    // SHA-256 of the string's UTF-8 bytes gives 32 bytes, which SHA256withECDSA
                    // hashes again while signing.
                    nonceData = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(epochTime));
                }
                var digitalSignatureDetails = new DigitalSignatureDetails
                {
                    Nonce = epochTime,
                    DigitalSignature = ByteArrayToHexString(SignatureWithoutASN(nonceData))
                };
                return digitalSignatureDetails;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("GetDigitalSignature", ex.Message+" "+ex.StackTrace, LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Throws when no entry exists under the alias, because the null entry is dereferenced;
        /// GetDigitalSignature catches that. CommonHelper strips the ASN header from the DER
        /// signature.
        /// </summary>
        public static byte[] SignatureWithoutASN(byte[] nonceData)
        {
            var privateKeyEntry = _androidKeyStore.GetEntry(_keyName, null);
            using (Java.Security.Signature s = Java.Security.Signature.GetInstance("SHA256withECDSA"))
            {
                s.InitSign(((KeyStore.PrivateKeyEntry)privateKeyEntry).PrivateKey);
                s.Update(nonceData);
                var sig = s.Sign();
                return CommonHelper.RemoveASNHeaderFromSignature(sig);
            }
        }

       
        /// <summary>
        /// Each byte becomes two uppercase hex digits, and the result is lowercased: {0x0A, 0xFF}
        /// gives "0aff", and an empty array gives an empty string.
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes)
        {
            string hash = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                hash += bytes[i].ToString("X2");
            }
            return hash?.ToLower();
        }

        /// <summary>
        /// An odd length throws. Each pair adds a high and a low nibble, so "af" gives 0xA0 + 0x0F
        /// = 175. A pair containing a non-hex character makes Convert throw; that pair is skipped
        /// and its byte stays 0, so "zz11" gives {0x00, 0x11}.
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            int len = s.Length;
            if (len % 2 == 1)
                throw new ArgumentException("Hex string must have even number of characters");
            var data = new byte[len / 2];
            for (int i = 0; i < len; i += 2)
            {
                ushort a, b;
                try
                {
                    a = (ushort)(Convert.ToInt32((s[i]).ToString() + "0", 16));
                    b = (ushort)(Convert.ToInt32("0" + (s[i + 1]).ToString(), 16));
                }
                catch (Exception)
                {
                    continue;
                }
                data[i / 2] = (byte)(a + b);
            }
            return data;
        }

        /// <summary>
        /// Inputs of 65 bytes or fewer pass through unchanged. A longer input yields the 65 bytes
        /// starting at offset 26, so a 91-byte input gives bytes 26 to 90, while any length from 66
        /// to 90 makes Array.Copy throw.
        /// </summary>
        public static byte[] RemoveASNHeaderFromPublicKey(byte[] pkWithASNHeader)
        {
            if (pkWithASNHeader.Length <= 65)
            {
                return pkWithASNHeader;
            }

            byte[] pkWithoutASNHeader = new byte[65];
            Array.Copy(pkWithASNHeader, 26, pkWithoutASNHeader, 0, 65);
            Console.WriteLine(ByteArrayToHexString(pkWithoutASNHeader));
            return pkWithoutASNHeader;
        }
    }
}
