namespace alraVo.Common
{
    /// <summary>
    /// Kinds of reader for garage and elevator handling; None means no special type.
    /// </summary>
    public enum ReaderType
    {
        None = 0,
        GarageEntryReader = 1,
        GarageExitReader = 2,
        GarageEntryReaderWithLoop = 3,
        GarageExitReaderWithLoop = 4,
        ElevatorReader = 5,

        /// <summary>
        /// The names GarageReaderType gives the kinds above: RA readers have no loop, and a
        /// toggle-sensor reader is an exit reader; a plain reader is None.
        /// </summary>
        GarageRaPitchDark = GarageEntryReader,
        GarageRaToggle = GarageExitReader,
        GarageLoopPitchDark = GarageEntryReaderWithLoop,
        GarageLoopToggle = GarageExitReaderWithLoop,
        Elevator = ElevatorReader,
        Reader = None
    }
}
