// Stand-in for a legacy door reader (a device): the phone writes one 20-byte frame, its virtual card
// encrypted under the reader's daily BLE key mixed with the time; the reader rebuilds the key from
// its own clock and secret, checks the card against its backend and, when the door opens, says so
// by the EPAck flag of its advertisement (it sends nothing back).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Bluetooth;

namespace Android.StandIn.Readers
{
    /// <summary>
    /// A legacy reader. Write (with response) of C ‖ t1 ‖ t0 ‖ action ‖ rssi-or-floor, where C =
    /// AES-128-ECB(daily key with bytes 12–15 XOR t0 t1 t2 t3, reversed virtual card bytes or
    /// (t0 t1)×8 for a VKK), t = Unix seconds little-endian (t2 t3 from the reader's clock).
    /// </summary>
    public sealed class LegacyReader : StandInReader
    {
        private readonly byte[] secret;

        private readonly List<BluetoothGattService> services;

        /// <summary>
        /// Creates the reader of a site-file entry (BleKeySecret).
        /// </summary>
        public LegacyReader(SiteReader site)
            : base(site)
        {
            secret = Convert.FromHexString(site.BleKeySecret);
            var service = new BluetoothGattService(ServiceUuid, GattServiceType.Primary);
            service.AddCharacteristic(new BluetoothGattCharacteristic(WriteUuid, GattProperty.Write, GattPermission.Write));
            services = new List<BluetoothGattService> { service };
        }

        /// <summary>
        /// The legacy service with its credential characteristic.
        /// </summary>
        public override IList<BluetoothGattService> Services
        {
            get { return services; }
        }

        /// <summary>
        /// Takes a credential frame.
        /// </summary>
        public override void OnWrite(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            base.OnWrite(characteristic, value);
            if (!characteristic.Uuid.Equals(WriteUuid))
            {
                return;
            }
            if (value.Length != 20)
            {
                Journal(false, $"frame of {value.Length} bytes");
                return;
            }
            byte action = value[18];
            string actionName = ActionName(action);
            if (actionName == null)
            {
                Journal(false, $"unknown action {action:X2}");
                return;
            }
            if (action == 0x06)
            {
                actionName += $" to floor {value[19] - 16}";
            }
            byte t0 = value[17];
            byte t1 = value[16];
            byte[] block = value.Take(16).ToArray();
            var plains = Candidates(t0, t1).Select(k => Decrypt(k, block)).ToList();

            byte[] vkk = Enumerable.Range(0, 16).Select(i => i % 2 == 0 ? t0 : t1).ToArray();
            string card = plains.Any(p => p.SequenceEqual(vkk)) ? "VKK" : null;
            if (card == null)
            {
                var credentials = GetCredentials();
                if (credentials == null)
                {
                    Journal(false, "backend unreachable");
                    return;
                }
                card = credentials.VirtualCards.FirstOrDefault(c => plains.Any(p => p.SequenceEqual(CardBytes(c))));
            }
            if (card == null)
            {
                Journal(false, "no authorized virtual card (or a wrong key or time)");
                return;
            }
            if (Opens(action))
            {
                Opened();
            }
            Journal(true, $"{actionName} (card {card})");
        }

        /// <summary>
        /// The keys the phone may have used: today's or yesterday's daily key (UTC), with the time
        /// t0 t1 and the reader's high time bytes (or the neighbouring ones, when the low 16 bits
        /// wrapped between the phone's clock and the reader's).
        /// </summary>
        private IEnumerable<byte[]> Candidates(byte t0, byte t1)
        {
            DateTime now = DateTime.UtcNow;
            uint high = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds() >> 16;
            foreach (var date in new[] { now.Date, now.Date.AddDays(-1) })
            {
                byte[] daily = HMACSHA256.HashData(secret, Encoding.UTF8.GetBytes(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))).Take(16).ToArray();
                foreach (uint h in new[] { high, high - 1, high + 1 })
                {
                    byte[] key = (byte[])daily.Clone();
                    key[12] ^= t0;
                    key[13] ^= t1;
                    key[14] ^= (byte)h;
                    key[15] ^= (byte)(h >> 8);
                    yield return key;
                }
            }
        }

        private static byte[] Decrypt(byte[] key, byte[] block)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                return aes.DecryptEcb(block, PaddingMode.None);
            }
        }

        /// <summary>
        /// The bytes the phone encrypts for a virtual card: its hex bytes, last first.
        /// </summary>
        private static byte[] CardBytes(string virtualCard)
        {
            string hex = new string((virtualCard ?? string.Empty).Where(Uri.IsHexDigit).ToArray());
            return hex.Length == 32 ? Enumerable.Reverse(Convert.FromHexString(hex)).ToArray() : new byte[0];
        }
    }
}
