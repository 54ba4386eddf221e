/*
 * Serializable record of one beacon sighting: its signal strength, Major and Minor identifiers,
 * time seen, reader id and the beacon's description.
 */
using System;

namespace quabeRa.Helper
{
    [Serializable]
    public class BeaconDetails
    {
        public int RSSIValue { get; set; }
        public ushort Major { get; set; }
        public ushort Minor { get; set; }
        public DateTime DateTime { get; set; }
        public BeaconDescription BeaconDescription { get; set; }
        public int ReaderId { get; set; }
    }
}
