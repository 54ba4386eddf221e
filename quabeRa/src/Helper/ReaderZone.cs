/*
 * Reader zones marked for data-contract serialization and implicitly numbered 0 to 4, so SureShot
 * is 3 here but 4 in RSSIStatus.
 */
using System.Runtime.Serialization;

namespace quabeRa.Helper
{
    [DataContract, System.Serializable]
    public enum ReaderZone
    {
        [EnumMember]
        None,
        [EnumMember]
        Presence,
        [EnumMember]
        FastScan,
        [EnumMember]
        SureShot,
        [EnumMember]
        EPAckFailed
    }
}
