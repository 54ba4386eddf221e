using System;

namespace quabeRa.Helper
{
    /// <summary>
    /// The floor of the last elevator beacon seen.
    /// </summary>
    public class LastFloorDiscovered
    {
        /// <summary>
        /// The beacon's floor.
        /// </summary>
        public int FloorId { get; set; }

        /// <summary>
        /// The beacon's signal strength.
        /// </summary>
        public int Rssi { get; set; }

        /// <summary>
        /// When the beacon was seen.
        /// </summary>
        public DateTime DetectedDateTime { get; set; }
    }
}
