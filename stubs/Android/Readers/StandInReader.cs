// Stand-in for a door reader (a device on the door, seen through the stand-in Bluetooth radio): what
// every reader of the site shares. It advertises its service UUID and, in its manufacturer data, its
// reader id, transmit power and flags; it asks its backend (the stand-in service) which phone
// credentials may open it; and it keeps a journal of what it granted and refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using Android.Bluetooth;
using Newtonsoft.Json;

namespace Android.StandIn.Readers
{
    /// <summary>
    /// One thing a reader did with a credential: granted (and what it did) or refused (and why).
    /// </summary>
    public sealed class ReaderEvent
    {
        /// <summary>
        /// When it happened (local time).
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// The reader's id.
        /// </summary>
        public int ReaderId { get; set; }

        /// <summary>
        /// The reader's designator (its name), e.g. HP1-MAIN.
        /// </summary>
        public string Reader { get; set; }

        /// <summary>
        /// Whether the credential was accepted.
        /// </summary>
        public bool Granted { get; set; }

        /// <summary>
        /// What the reader did (e.g. "open", "presence") or why it refused.
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// One line for the host console, e.g. "10:02:03 HP1-MAIN granted: open".
        /// </summary>
        public override string ToString()
        {
            return $"{Time:HH:mm:ss} {Reader} {(Granted ? "granted" : "denied")}: {Detail}";
        }
    }

    /// <summary>
    /// A door reader of the site file: a stand-in Bluetooth device with the reader's id, service
    /// UUID and keys. Subclasses answer the GATT exchange of their protocol.
    /// </summary>
    public abstract class StandInReader : StandInDevice
    {
        /// <summary>
        /// The read/notify characteristic of the PKOC service.
        /// </summary>
        protected static readonly Java.Util.UUID ReadUuid = Java.Util.UUID.FromString("e5b1b3b5-3cca-3f76-cd86-a884cc239692");

        /// <summary>
        /// The write characteristic (the PKOC messages, and the legacy credential frame).
        /// </summary>
        protected static readonly Java.Util.UUID WriteUuid = Java.Util.UUID.FromString("fe278a85-89ae-191f-5dde-841202693835");

        /// <summary>
        /// The client characteristic configuration descriptor (notifications on or off).
        /// </summary>
        protected static readonly Java.Util.UUID ConfigUuid = Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// The company id in front of the manufacturer data (0xFFFF: none, for tests).
        /// </summary>
        private const int CompanyId = 0xFFFF;

        /// <summary>
        /// How long the EPAck flag stays in the advertisement after a door opened.
        /// </summary>
        private static readonly TimeSpan EPAckTime = TimeSpan.FromSeconds(3);

        private static readonly HttpClient backend = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private readonly string address;

        private readonly string name;

        private DateTime epAckUntil = DateTime.MinValue;

        /// <summary>
        /// Creates the reader of a site-file entry.
        /// </summary>
        protected StandInReader(SiteReader site)
        {
            ReaderId = site.ReaderId;
            name = site.ReaderDesignator;
            ServiceUuid = Java.Util.UUID.FromString(site.ServiceUUID);
            TxPower = site.TxPower ?? -59;
            address = site.MacAddress ?? $"C0:FF:EE:00:{(ReaderId >> 8) & 0xFF:X2}:{ReaderId & 0xFF:X2}";
        }

        /// <summary>
        /// The reader's id (advertised, and the id the service knows it by).
        /// </summary>
        public int ReaderId { get; }

        /// <summary>
        /// The service UUID it advertises and offers.
        /// </summary>
        public Java.Util.UUID ServiceUuid { get; }

        /// <summary>
        /// The transmit power it advertises (dBm at one metre).
        /// </summary>
        public int TxPower { get; }

        /// <summary>
        /// The MAC address.
        /// </summary>
        public override string Address
        {
            get { return address; }
        }

        /// <summary>
        /// The reader's designator (e.g. HP1-MAIN), which the host console uses.
        /// </summary>
        public override string Name
        {
            get { return name; }
        }

        /// <summary>
        /// What this reader granted and refused, oldest first.
        /// </summary>
        public IReadOnlyList<ReaderEvent> Events
        {
            get { return StandInReaders.Events.Where(e => e.ReaderId == ReaderId).ToList(); }
        }

        /// <summary>
        /// Flags AD, the 128-bit service UUID (least significant byte first) and manufacturer data:
        /// company id, then TLVs 05 reader id (int32 little-endian), 04 transmit power (signed
        /// byte), 06 flags (bit 0 EPAck: a door opened in the last seconds; REX and DPS stay off).
        /// </summary>
        public override byte[] GetAdvertisement()
        {
            var ad = new List<byte> { 0x02, 0x01, 0x06 };

            ad.Add(17);
            ad.Add(0x07);
            for (int k = 0; k < 8; k++)
            {
                ad.Add((byte)(ServiceUuid.LeastSignificantBits >> (8 * k)));
            }
            for (int k = 0; k < 8; k++)
            {
                ad.Add((byte)(ServiceUuid.MostSignificantBits >> (8 * k)));
            }

            byte flags = (byte)(DateTime.UtcNow < epAckUntil ? 0x01 : 0x00);
            var data = new List<byte> { 0xFF, CompanyId & 0xFF, CompanyId >> 8 };
            data.AddRange(new byte[] { 0x05, 4 });
            data.AddRange(BitConverter.GetBytes(ReaderId));
            data.AddRange(new byte[] { 0x04, 1, (byte)(sbyte)TxPower });
            data.AddRange(new byte[] { 0x06, 1, flags });
            ad.Add((byte)data.Count);
            ad.AddRange(data);
            return ad.ToArray();
        }

        /// <summary>
        /// The phone disconnected: notifications go off, as for any client that is not bonded.
        /// </summary>
        public override void OnDisconnected()
        {
            foreach (var service in Services)
            {
                foreach (var characteristic in service.Characteristics)
                {
                    characteristic.GetDescriptor(ConfigUuid)?.SetValue(null);
                }
            }
        }

        /// <summary>
        /// Notifies the read characteristic if the phone switched its notifications on.
        /// </summary>
        protected void Send(byte[] value)
        {
            var config = Services.Select(s => s.GetCharacteristic(ReadUuid)).FirstOrDefault(c => c != null)?.GetDescriptor(ConfigUuid)?.GetValue();
            if (config != null && config.Length > 0 && (config[0] & 0x01) != 0)
            {
                Notify(ReadUuid, value);
            }
        }

        /// <summary>
        /// The door opened: EPAck is advertised for a few seconds.
        /// </summary>
        protected void Opened()
        {
            epAckUntil = DateTime.UtcNow + EPAckTime;
        }

        /// <summary>
        /// Writes an event to the journal.
        /// </summary>
        protected void Journal(bool granted, string detail)
        {
            StandInReaders.Add(new ReaderEvent { Time = DateTime.Now, ReaderId = ReaderId, Reader = Name, Granted = granted, Detail = detail });
        }

        /// <summary>
        /// Asks the backend (the stand-in service at SYSDEV_LOCAL_URL) which phone credentials may
        /// open this reader; null if it can't be reached.
        /// </summary>
        protected Credentials GetCredentials()
        {
            string server = Environment.GetEnvironmentVariable("SYSDEV_LOCAL_URL");
            if (string.IsNullOrWhiteSpace(server))
            {
                return null;
            }
            try
            {
                var url = new Uri(new Uri(server), $"/StandIn/Readers/{ReaderId}/Credentials");
                string json = backend.GetStringAsync(url).GetAwaiter().GetResult();
                return JsonConvert.DeserializeObject<Credentials>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Name of an action byte (DoorActionTypes / the legacy action byte), or null if unknown:
        /// 0 presence, 1 open, 5 intent open, 6 elevator, 7 warning tone, 0x20 cancel alert, and the
        /// alerts 2–4 with a sequence number in bits 3–4.
        /// </summary>
        protected static string ActionName(byte action)
        {
            switch (action)
            {
                case 0x00:
                    return "presence";
                case 0x01:
                    return "open";
                case 0x05:
                    return "intent open";
                case 0x06:
                    return "elevator";
                case 0x07:
                    return "warning tone";
                case 0x20:
                    return "cancel alert";
            }
            int lockout = action & 0x07;
            if ((action & 0xE0) == 0 && lockout >= 2 && lockout <= 4)
            {
                return $"alert {lockout} (sequence {action >> 3})";
            }
            return null;
        }

        /// <summary>
        /// Whether the action opens the door (open, intent open, elevator).
        /// </summary>
        protected static bool Opens(byte action)
        {
            return action == 0x01 || action == 0x05 || action == 0x06;
        }

        /// <summary>
        /// A TLV [tag][length][value].
        /// </summary>
        protected static byte[] Tlv(byte tag, byte[] value)
        {
            var result = new byte[value.Length + 2];
            result[0] = tag;
            result[1] = (byte)value.Length;
            Array.Copy(value, 0, result, 2, value.Length);
            return result;
        }

        /// <summary>
        /// Splits TLVs up to the end or to zero padding; null if a length runs past the end.
        /// </summary>
        protected static List<KeyValuePair<byte, byte[]>> ParseTlvs(byte[] data)
        {
            var result = new List<KeyValuePair<byte, byte[]>>();
            int i = 0;
            while (i + 1 < data.Length && !(data[i] == 0 && data[i + 1] == 0))
            {
                int length = data[i + 1];
                if (i + 2 + length > data.Length)
                {
                    return null;
                }
                result.Add(new KeyValuePair<byte, byte[]>(data[i], data.Skip(i + 2).Take(length).ToArray()));
                i += 2 + length;
            }
            return result;
        }

        /// <summary>
        /// Parameters of the P-256 public key 04‖X‖Y.
        /// </summary>
        protected static ECParameters P256Key(byte[] point)
        {
            return new ECParameters
            {
                Curve = ECCurve.NamedCurves.nistP256,
                Q = new ECPoint { X = point.Skip(1).Take(32).ToArray(), Y = point.Skip(33).Take(32).ToArray() },
            };
        }

        /// <summary>
        /// The first bytes of a key's hex, for the journal.
        /// </summary>
        protected static string Short(string hex)
        {
            return hex.Substring(0, Math.Min(16, hex.Length)) + "…";
        }

        /// <summary>
        /// The PKOC GATT service: the read/notify characteristic with its configuration descriptor,
        /// and the write characteristic (written without response).
        /// </summary>
        protected static BluetoothGattService PkocService(Java.Util.UUID uuid)
        {
            var service = new BluetoothGattService(uuid, GattServiceType.Primary);
            var read = new BluetoothGattCharacteristic(ReadUuid, GattProperty.Read | GattProperty.Notify, GattPermission.Read);
            read.AddDescriptor(new BluetoothGattDescriptor(ConfigUuid, GattDescriptorPermission.Read | GattDescriptorPermission.Write));
            service.AddCharacteristic(read);
            service.AddCharacteristic(new BluetoothGattCharacteristic(WriteUuid, GattProperty.WriteNoResponse, GattPermission.Write));
            return service;
        }

        /// <summary>
        /// What the backend says may open a reader.
        /// </summary>
        protected sealed class Credentials
        {
            /// <summary>
            /// Phone public keys, hex of 04‖X‖Y.
            /// </summary>
            public List<string> PKOC { get; set; } = new List<string>();

            /// <summary>
            /// Virtual cards (GUID strings).
            /// </summary>
            public List<string> VirtualCards { get; set; } = new List<string>();
        }
    }
}
