// Stand-in for the door readers of the site (devices): reads them from the site file that also
// seeds the stand-in service, puts them into the stand-in radio, and keeps their common journal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Android.StandIn.Readers
{
    /// <summary>
    /// A reader as the site file describes it (the fields the stand-in readers read).
    /// </summary>
    public sealed class SiteReader
    {
        /// <summary>
        /// The reader's id.
        /// </summary>
        public int ReaderId { get; set; }

        /// <summary>
        /// "PKOC-ECDHE", "PKOC", "Legacy" or "Remote" (no radio).
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// The reader's designator, its name on the console.
        /// </summary>
        public string ReaderDesignator { get; set; }

        /// <summary>
        /// The service UUID it advertises and offers (null for a remote-only reader).
        /// </summary>
        public string ServiceUUID { get; set; }

        /// <summary>
        /// Secret (hex) of the daily BLE keys.
        /// </summary>
        public string BleKeySecret { get; set; }

        /// <summary>
        /// PKOC-ECDHE: the reader's private key, hex of 32 bytes.
        /// </summary>
        public string PrivateKey { get; set; }

        /// <summary>
        /// PKOC-ECDHE: the reader's public key, hex of 04‖X‖Y.
        /// </summary>
        public string PublicKey { get; set; }

        /// <summary>
        /// PKOC: the source GUID the reader sends.
        /// </summary>
        public string SourceGuid { get; set; }

        /// <summary>
        /// PKOC: the obfuscation GUID of that source.
        /// </summary>
        public string ObfuscatedGuid { get; set; }

        /// <summary>
        /// Advertised transmit power in dBm (readers only; -59 if absent).
        /// </summary>
        public int? TxPower { get; set; }

        /// <summary>
        /// The reader's MAC address (readers only; made from the id if absent).
        /// </summary>
        public string MacAddress { get; set; }
    }

    /// <summary>
    /// Loads the site's readers into the stand-in radio and keeps what they granted and refused.
    /// </summary>
    public static class StandInReaders
    {
        private static readonly object gate = new object();

        private static readonly List<ReaderEvent> events = new List<ReaderEvent>();

        private static List<StandInReader> loaded = new List<StandInReader>();

        /// <summary>
        /// What the readers granted and refused, oldest first.
        /// </summary>
        public static IReadOnlyList<ReaderEvent> Events
        {
            get
            {
                lock (gate)
                {
                    return events.ToList();
                }
            }
        }

        /// <summary>
        /// Creates the readers of the site file (default: site.json next to this assembly) and adds
        /// them to the radio, out of range, in place of those loaded before; readers without a
        /// radio are skipped. Returns them.
        /// </summary>
        public static IReadOnlyList<StandInReader> Load(string siteFile = null)
        {
            siteFile = siteFile ?? Path.Combine(Path.GetDirectoryName(typeof(StandInReaders).Assembly.Location), "site.json");
            var site = JsonConvert.DeserializeObject<Site>(File.ReadAllText(siteFile));
            var readers = new List<StandInReader>();
            foreach (var entry in site.Readers ?? new List<SiteReader>())
            {
                if (string.IsNullOrWhiteSpace(entry.ServiceUUID))
                {
                    continue;
                }
                switch (entry.Protocol)
                {
                    case "PKOC-ECDHE":
                        readers.Add(new PkocEcdheReader(entry));
                        break;
                    case "PKOC":
                        readers.Add(new PkocReader(entry));
                        break;
                    case "Legacy":
                        readers.Add(new LegacyReader(entry));
                        break;
                }
            }
            List<StandInReader> old;
            lock (gate)
            {
                old = loaded;
                loaded = readers;
            }
            foreach (var reader in old)
            {
                Radio.Remove(reader);
            }
            foreach (var reader in readers)
            {
                Radio.Add(reader);
            }
            return readers;
        }

        /// <summary>
        /// Adds an event to the journal.
        /// </summary>
        internal static void Add(ReaderEvent readerEvent)
        {
            lock (gate)
            {
                events.Add(readerEvent);
            }
        }

        private sealed class Site
        {
            public List<SiteReader> Readers { get; set; }
        }
    }
}
