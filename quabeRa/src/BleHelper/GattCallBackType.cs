using alraVo.Common;

namespace quabeRa.BleHelper
{
    /// <summary>
    /// The reader protocol found during service discovery; the numbers are those of
    /// alraVo.Common.ServiceDiscovered, which KPBLEGattCallbackFactory switches on.
    /// </summary>
    public enum GattCallBackType
    {
        /// <summary>Legacy credential write.</summary>
        LEGACY = (int)ServiceDiscovered.Legacy,
        /// <summary>PKOC v1.</summary>
        PKOC = (int)ServiceDiscovered.PKOC,
        /// <summary>PKOC with ECDHE.</summary>
        PKOC_ECDHE = (int)ServiceDiscovered.ECDHE
    }
}
