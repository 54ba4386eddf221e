using System;
using System.Linq;

namespace alraVo.Common
{
    /// <summary>
    /// Per-reader RSSI thresholds and state used to decide when a door reader counts as in range.
    /// </summary>
    public class ReaderSignalStrength
    {
        /// <summary>
        /// Gets or sets the reader unique identifier.
        /// </summary>
        /// <value>
        /// The reader unique identifier.
        /// </value>
        public string ReaderGUID { get; set; }

        /// <summary>
        /// Gets or sets the reader unique identifier which scan key launch.
        /// </summary>
        /// <value>
        /// The scan reader unique identifier.
        /// </value>
        public string ScanReaderGUID { get; set; }
        /// <summary>
        /// Gets or sets the reader presence rssi.
        /// </summary>
        /// <value>
        /// The presence rssi.
        /// </value>
        public short PresenceRssi { get; set; }

        /// <summary>
        /// Gets or sets the reader fast scan RSSI .
        /// </summary>
        /// <value>
        /// The fast scan rssi.
        /// </value>
        public short FastScanRssi { get; set; }

        /// <summary>
        /// Gets or sets the reader action rssi.
        /// </summary>
        /// <value>
        /// The action RSSI.
        /// </value>
        public short ActionRssi { get; set; }

        /// <summary>
        /// Gets or sets the DBM changed Action rssi.
        /// </summary>
        /// <value>
        /// The DBM changed Action rssi.
        /// </value>
        public short DbmChangedActionRssi { get; set; }

        /// <summary>
        /// Gets or sets the DBM changed fast scan state.
        /// </summary>
        /// <value>
        /// The state of the fast scan DBM changed.
        /// </value>
        public short DbmChangedFastScanRssi { get; set; }

        /// <summary>
        /// Gets or sets the reader action counter.
        /// </summary>
        /// <value>
        /// The reader action counter.
        /// </value>
        public int ReaderActionCounter { get; set; }

        /// <summary>
        /// Gets or sets the UPDATE time.
        /// </summary>
        /// <value>
        /// The UPDATE time.
        /// </value>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// Gets or sets the reader RSSI write time.
        /// </summary>
        /// <value>
        /// The RSSI write time.
        /// </value>
        public DateTime RSSIWriteTime { get; set; }

        /// <summary>
        /// Gets or sets the reader Presence Status
        /// </summary>
        /// <value>
        /// Presence Status
        /// </value>
        public bool PresenceStatus { get; set; }

        /// <summary>
        /// Sensitivity  for each reader which will come from community config sensitivity
        /// How much the this setting to increase the signal strength and action ready range
        /// </summary>
        public short PerReaderSensitivity { get; set; }
    }
}
