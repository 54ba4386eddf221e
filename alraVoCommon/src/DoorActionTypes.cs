namespace alraVo.Common
{
    /// <summary>
    /// Value of the action TLV (TLVMkmAppType.ActionKEY) sent to TLV readers. The numbers match
    /// the legacy action byte (CardEncryption): 0 presence, 1 open, 5 intent, 6 elevator. An alert
    /// sends its lockout bits (2, 3 or 4) with the sequence number in bits 3 and 4 instead.
    /// </summary>
    public enum DoorActionTypes : byte
    {
        PresenceAssertionOrPCOK = 0x00,
        None = 0x01,
        Intent = 0x05,
        ElevatorKiosk = 0x06,
        ContinuousWarningTone = 0x07,
        CancelContinuousWarningAlert = 0x20
    }
}
