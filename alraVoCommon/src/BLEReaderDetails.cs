namespace alraVo.Common
{
    /// <summary>
    /// What the legacy credential frame needs to know of the reader being opened.
    /// </summary>
    public class BLEReaderDetails
    {
        /// <summary>
        /// The four time bytes of the frame.
        /// </summary>
        public byte[] TimeBytes { get; set; }

        /// <summary>
        /// True when the user asked to open (intent).
        /// </summary>
        public bool Action { get; set; }

        /// <summary>
        /// True when the reader takes the virtual key pattern instead of the card.
        /// </summary>
        public bool VKKGiven { get; set; }

        /// <summary>
        /// The calibrated signal strength sent in the last byte.
        /// </summary>
        public short EPRSSI { get; set; }
    }
}
