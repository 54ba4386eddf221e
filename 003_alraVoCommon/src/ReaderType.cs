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
        ElevatorReader = 5
    }
}
