/*
 * Lists the kinds of change a change order can name, each serialized under the display text given
 * in its EnumMember value.
 */
using System.Runtime.Serialization;
namespace AldaTra.Entities
{    [DataContract]
    public enum ChangeOrderType
    {        [EnumMember(Value = "Burg")]        Burg,
        [EnumMember(Value = "Remote Release")] RemoteRelease,
        [EnumMember(Value = "Panic Annunciator")] PanicAnnunciator,
        [EnumMember(Value = "Prop Monitoring")] PropMonitoring
    }
}
