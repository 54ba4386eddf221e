// Stand-in for a PKOC door reader with an ECDHE session (a device): it proves itself with its own
// P-256 key, takes the phone's credential encrypted under the session key, checks the phone's
// signature over its nonce, and opens only for a key its backend lists for it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Android.Bluetooth;

namespace Android.StandIn.Readers
{
    /// <summary>
    /// A PKOC-ECDHE reader. Read: TLV(02, Nr) [+ TLV(05, source GUID)]. Write 1:
    /// TLV(07, E_pub) ‖ TLV(02, Np) → notify TLV(03, sig(Np)) (raw r‖s), session key K =
    /// SHA-256(ECDH x). Write 2: 40 01 01 ‖ AES-256-CBC(K, IV 0, zero padding) of TLV(01, phone
    /// key) ‖ TLV(03, sig(Nr)) ‖ TLV(80, manufacturer number) ‖ TLV(01, action) → notify
    /// TLV(04, [1]) if granted, TLV(04, [0]) if not (also for an unreadable write 1).
    /// </summary>
    public sealed class PkocEcdheReader : StandInReader
    {
        private readonly object session = new object();

        private readonly ECParameters key;

        private readonly byte[] sourceGuid;

        private readonly List<BluetoothGattService> services;

        private byte[] readerNonce;

        private byte[] sessionKey;

        /// <summary>
        /// Creates the reader of a site-file entry (PrivateKey, PublicKey).
        /// </summary>
        public PkocEcdheReader(SiteReader site)
            : base(site)
        {
            key = P256Key(Convert.FromHexString(site.PublicKey));
            key.D = Convert.FromHexString(site.PrivateKey);
            sourceGuid = site.SourceGuid == null ? null : Convert.FromHexString(site.SourceGuid.Replace("-", string.Empty));
            services = new List<BluetoothGattService> { PkocService(ServiceUuid) };
        }

        /// <summary>
        /// The PKOC service.
        /// </summary>
        public override IList<BluetoothGattService> Services
        {
            get { return services; }
        }

        /// <summary>
        /// A new connection starts a new session.
        /// </summary>
        public override void OnConnected()
        {
            lock (session)
            {
                readerNonce = null;
                sessionKey = null;
            }
        }

        /// <summary>
        /// Reading the read characteristic gives a fresh nonce (and the source GUID, if any).
        /// </summary>
        public override byte[] OnRead(BluetoothGattCharacteristic characteristic)
        {
            if (!characteristic.Uuid.Equals(ReadUuid))
            {
                return base.OnRead(characteristic);
            }
            lock (session)
            {
                readerNonce = RandomNumberGenerator.GetBytes(16);
                var value = Tlv(0x02, readerNonce);
                return sourceGuid == null ? value : value.Concat(Tlv(0x05, sourceGuid)).ToArray();
            }
        }

        /// <summary>
        /// Takes write 1 (key exchange) or write 2 (the encrypted credential).
        /// </summary>
        public override void OnWrite(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            base.OnWrite(characteristic, value);
            if (!characteristic.Uuid.Equals(WriteUuid) || value.Length == 0)
            {
                return;
            }
            if (value[0] == 0x40)
            {
                Send(Tlv(0x04, new byte[] { (byte)(Check(value) ? 1 : 0) }));
                return;
            }
            var tlvs = ParseTlvs(value);
            byte[] ephemeral = tlvs?.FirstOrDefault(t => t.Key == 0x07).Value;
            byte[] phoneNonce = tlvs?.FirstOrDefault(t => t.Key == 0x02).Value;
            if (ephemeral == null || ephemeral.Length != 65 || ephemeral[0] != 0x04 || phoneNonce == null)
            {
                Journal(false, "unreadable key exchange");
                Send(Tlv(0x04, new byte[] { 0 }));
                return;
            }
            byte[] signature;
            try
            {
                using (var mine = ECDiffieHellman.Create(key))
                using (var theirs = ECDiffieHellman.Create(P256Key(ephemeral)))
                using (var signer = ECDsa.Create(key))
                {
                    byte[] shared = mine.DeriveRawSecretAgreement(theirs.PublicKey);
                    lock (session)
                    {
                        sessionKey = SHA256.HashData(shared);
                    }
                    signature = signer.SignData(phoneNonce, HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);
                }
            }
            catch (CryptographicException)
            {
                Journal(false, "bad ephemeral key");
                Send(Tlv(0x04, new byte[] { 0 }));
                return;
            }
            Send(Tlv(0x03, signature));
        }

        /// <summary>
        /// Decrypts and checks write 2; journals the verdict.
        /// </summary>
        private bool Check(byte[] value)
        {
            byte[] nonce;
            byte[] aesKey;
            lock (session)
            {
                nonce = readerNonce;
                aesKey = sessionKey;
            }
            if (nonce == null || aesKey == null)
            {
                Journal(false, "credential without key exchange");
                return false;
            }
            byte[] cipher = value.Skip(3).ToArray();
            if (cipher.Length == 0 || cipher.Length % 16 != 0)
            {
                Journal(false, "unreadable credential");
                return false;
            }
            byte[] plain;
            using (var aes = Aes.Create())
            {
                aes.Key = aesKey;
                plain = aes.DecryptCbc(cipher, new byte[16], PaddingMode.None);
            }
            var tlvs = ParseTlvs(plain);
            byte[] phoneKey = tlvs?.FirstOrDefault(t => t.Key == 0x01 && t.Value.Length == 65).Value;
            byte[] signature = tlvs?.FirstOrDefault(t => t.Key == 0x03).Value;
            byte[] action = tlvs?.FirstOrDefault(t => t.Key == 0x01 && t.Value.Length == 1).Value;
            if (phoneKey == null || phoneKey[0] != 0x04 || signature == null || signature.Length != 64)
            {
                Journal(false, "unreadable credential (wrong session key?)");
                return false;
            }
            string keyHex = Convert.ToHexString(phoneKey);
            try
            {
                using (var verifier = ECDsa.Create(P256Key(phoneKey)))
                {
                    if (!verifier.VerifyData(nonce, signature, HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation))
                    {
                        Journal(false, $"signature over the nonce does not verify (key {Short(keyHex)})");
                        return false;
                    }
                }
            }
            catch (CryptographicException)
            {
                Journal(false, "phone key is not a P-256 point");
                return false;
            }
            var credentials = GetCredentials();
            if (credentials == null)
            {
                Journal(false, "backend unreachable");
                return false;
            }
            if (!credentials.PKOC.Any(k => string.Equals(k, keyHex, StringComparison.OrdinalIgnoreCase)))
            {
                Journal(false, $"key {Short(keyHex)} not authorized here");
                return false;
            }
            string actionName = action == null ? null : ActionName(action[0]);
            if (actionName == null)
            {
                Journal(false, action == null ? "no action" : $"unknown action {action[0]:X2}");
                return false;
            }
            if (Opens(action[0]))
            {
                Opened();
            }
            Journal(true, $"{actionName} (key {Short(keyHex)})");
            return true;
        }
    }
}
