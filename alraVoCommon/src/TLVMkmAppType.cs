namespace alraVo.Common
{
    /// <summary>
    /// Tag bytes of the app's own TLVs that follow the manufacturer number.
    /// </summary>
    public enum TLVMkmAppType : byte
    {
        ActionKEY = 0x01
    }
}
