/*
 * Primary hardware configurations a location can be set to, sent through
 * UpdateLocationDetailsRequest.PrimaryConfigType. Each member's EnumMember Value is the exact wire
 * text, and that text may contain spaces and slashes. For example, NoLockNoDoor travels as "No
 * Lock / No Door" and TypeADElevator as "Type A/D Elevator". Renaming a member leaves its wire
 * text unchanged, but editing a Value changes what is sent.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts {
    [DataContract]
    public enum PrimaryConfigType {
        [EnumMember(Value = "Strike")] Strike,
        [EnumMember(Value = "Mag")] Mag,
        [EnumMember(Value = "Delayed Egress Strike")] DelayedEgressStrike,
        [EnumMember(Value = "Delayed Egress Mag")] DelayedEgressMag,
        [EnumMember(Value = "LA Method B Strike")] LAMethodBStrike,
        [EnumMember(Value = "LA Method B Mag")] LAMethodBMag,
        [EnumMember(Value = "No Lock / No Door")] NoLockNoDoor,
        [EnumMember(Value = "Type C Elevator")] TypeCElevator,
        [EnumMember(Value = "Type A/D Elevator")] TypeADElevator,
        [EnumMember(Value = "Zone Alarm Contacts")] ZoneAlarmContacts,
        [EnumMember(Value = "Panic Alarm Contacts")] PanicAlarmContacts,
        [EnumMember(Value = "Garage Arm or Gate")] GarageArmOrGate,
        [EnumMember(Value = "Turnstile")] Turnstile,
        [EnumMember(Value = "Checkin/Checkout Reader")] CheckinCheckoutReader,
        [EnumMember(Value = "Prop Contacts")] PropContacts,
        [EnumMember(Value = "Mechanical Contacts")] MechanicalContacts
    }
}
