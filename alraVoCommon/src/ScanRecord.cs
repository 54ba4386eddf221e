namespace alraVo.Common
{
    /// <summary>
    /// What a reader says of itself in its advertisement.
    /// </summary>
    public class ScanRecord
    {
        /// <summary>
        /// The reader's id; zero when the advertisement is no reader's.
        /// </summary>
        public int ReaderId { get; set; }

        /// <summary>
        /// The reader's service UUID, as text (for example 41fb60a1-d4d0-4ae9-8cbb-b62b5ae81810).
        /// </summary>
        public string ServiceUUID { get; set; }

        /// <summary>
        /// The signal strength the reader sends at, in dBm at one metre.
        /// </summary>
        public short TxPower { get; set; }

        /// <summary>
        /// The reader acknowledges the last credential it was sent (the door opened).
        /// </summary>
        public bool EPAckFlag { get; set; }

        /// <summary>
        /// The reader's request-to-exit input is active.
        /// </summary>
        public bool REXFlag { get; set; }

        /// <summary>
        /// The reader's door-position switch says the door is held.
        /// </summary>
        public bool DPSFlag { get; set; }
    }
}
