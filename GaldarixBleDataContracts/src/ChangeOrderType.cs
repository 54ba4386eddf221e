/*
 * Kinds of change a ChangeOrderRequest can list; each EnumMember Value sets the wire text, e.g.
 * RemoteRelease travels as "Remote Release".
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum ChangeOrderType {
        [EnumMember(Value = "Burg")] Burg,
        [EnumMember(Value = "Remote Release")] RemoteRelease,
        [EnumMember(Value = "Panic Annunciator")] PanicAnnunciator,
        [EnumMember(Value = "Prop Monitoring")] PropMonitoring
    }
}
