using System;

namespace quabeRa.Helper
{
    /// <summary>
    /// The first smart-elevator floor detected today, kept in storage.
    /// </summary>
    [Serializable]
    public class FirstSmartElevatorData
    {
        /// <summary>
        /// The floor detected.
        /// </summary>
        public int FloorId { get; set; }

        /// <summary>
        /// The elevator reader used.
        /// </summary>
        public int ReaderId { get; set; }

        /// <summary>
        /// When the floor was detected.
        /// </summary>
        public DateTime DetectedDateTime { get; set; }
    }
}
