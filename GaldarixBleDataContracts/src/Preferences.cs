/*
 * Data-contract enum naming user preference settings, numbered 0 to 5 in declaration order from
 * Sound to OfficeEndHour.
 */
using System.Runtime.Serialization;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum Preferences
    {
        [EnumMember]
        Sound,

        [EnumMember]
        Notification,

        [EnumMember]
        Vibrate,

        [EnumMember]
        GlobalSensitivity,

        [EnumMember]
        OfficeStartHour,

        [EnumMember]
        OfficeEndHour
    }
}
