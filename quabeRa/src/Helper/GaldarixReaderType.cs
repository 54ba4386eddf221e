namespace quabeRa.Helper
{
    /// <summary>
    /// Bits of a reader's ReaderType number. Plain values on bits the other reader-type
    /// checks leave free (the category bits 0x20-0x100, 0x600 RRR, 0x800 LEQ, 0x1000 location).
    /// </summary>
    public enum GaldarixReaderType
    {
        /// <summary>An alert reader.</summary>
        ALERTREADER = 0x02,
        /// <summary>A Glimpse (occupancy) reader.</summary>
        SIGHT = 0x04
    }
}
