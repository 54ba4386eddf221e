// Stand-in for a PKOC door reader (a device), first version: the phone sends its public key masked
// with a hash of the reader's nonce and the site's obfuscation GUID, and its signature over the
// nonce; the reader unmasks the key, checks the signature and opens only for a key its backend lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Android.Bluetooth;

namespace Android.StandIn.Readers
{
    /// <summary>
    /// A PKOC v1 reader. Read: TLV(02, Nr) ‖ TLV(05, source GUID, 16 bytes in string order).
    /// Write: TLV(06, (00‖H‖H) ⊕ phone key) ‖ TLV(03, sig(Nr), raw r‖s) ‖ TLV(80, manufacturer
    /// number) ‖ TLV(01, action), H = SHA-256(Nr ‖ obfuscation GUID bytes in string order) →
    /// notify TLV(04, [code]): 1 granted, 2 signature good but key not authorized, 3 signature bad,
    /// 0 anything else.
    /// </summary>
    public sealed class PkocReader : StandInReader
    {
        private const byte Granted = 0x01;

        private const byte NoPermission = 0x02;

        private const byte NotVerified = 0x03;

        private const byte Unknown = 0x00;

        private readonly object session = new object();

        private readonly byte[] sourceGuid;

        private readonly byte[] obfuscatedGuid;

        private readonly List<BluetoothGattService> services;

        private byte[] readerNonce;

        /// <summary>
        /// Creates the reader of a site-file entry (SourceGuid, ObfuscatedGuid).
        /// </summary>
        public PkocReader(SiteReader site)
            : base(site)
        {
            sourceGuid = Convert.FromHexString(site.SourceGuid.Replace("-", string.Empty));
            obfuscatedGuid = Convert.FromHexString(site.ObfuscatedGuid.Replace("-", string.Empty));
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
            }
        }

        /// <summary>
        /// Reading the read characteristic gives a fresh nonce and the source GUID.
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
                return Tlv(0x02, readerNonce).Concat(Tlv(0x05, sourceGuid)).ToArray();
            }
        }

        /// <summary>
        /// Takes the credential and notifies the access response.
        /// </summary>
        public override void OnWrite(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            base.OnWrite(characteristic, value);
            if (characteristic.Uuid.Equals(WriteUuid))
            {
                Send(Tlv(0x04, new byte[] { Check(value) }));
            }
        }

        /// <summary>
        /// Unmasks and checks the credential; journals the verdict; returns the response code.
        /// </summary>
        private byte Check(byte[] value)
        {
            byte[] nonce;
            lock (session)
            {
                nonce = readerNonce;
            }
            if (nonce == null)
            {
                Journal(false, "credential without a nonce read");
                return Unknown;
            }
            var tlvs = ParseTlvs(value);
            byte[] masked = tlvs?.FirstOrDefault(t => t.Key == 0x06).Value;
            byte[] signature = tlvs?.FirstOrDefault(t => t.Key == 0x03).Value;
            byte[] action = tlvs?.FirstOrDefault(t => t.Key == 0x01 && t.Value.Length == 1).Value;
            if (masked == null || masked.Length != 65 || signature == null || signature.Length != 64)
            {
                Journal(false, "unreadable credential");
                return Unknown;
            }
            byte[] hash = SHA256.HashData(nonce.Concat(obfuscatedGuid).ToArray());
            byte[] mask = new byte[] { 0 }.Concat(hash).Concat(hash).ToArray();
            byte[] phoneKey = masked.Select((b, i) => (byte)(b ^ mask[i])).ToArray();
            string keyHex = Convert.ToHexString(phoneKey);
            try
            {
                using (var verifier = ECDsa.Create(P256Key(phoneKey)))
                {
                    if (phoneKey[0] != 0x04 || !verifier.VerifyData(nonce, signature, HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation))
                    {
                        Journal(false, $"signature over the nonce does not verify (key {Short(keyHex)})");
                        return NotVerified;
                    }
                }
            }
            catch (CryptographicException)
            {
                Journal(false, "unmasked key is not a P-256 point (wrong obfuscation GUID?)");
                return NotVerified;
            }
            var credentials = GetCredentials();
            if (credentials == null)
            {
                Journal(false, "backend unreachable");
                return Unknown;
            }
            if (!credentials.PKOC.Any(k => string.Equals(k, keyHex, StringComparison.OrdinalIgnoreCase)))
            {
                Journal(false, $"key {Short(keyHex)} not authorized here");
                return NoPermission;
            }
            string actionName = action == null ? null : ActionName(action[0]);
            if (actionName == null)
            {
                Journal(false, action == null ? "no action" : $"unknown action {action[0]:X2}");
                return Unknown;
            }
            if (Opens(action[0]))
            {
                Opened();
            }
            Journal(true, $"{actionName} (key {Short(keyHex)})");
            return Granted;
        }
    }
}
