/*
 * Door or point hardware configurations. Each serializes as a readable label rather than its
 * identifier, so the label text is the wire form.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract]
  public enum PrimaryConfigType
  {
    /// <summary>
    /// The values run from 0 to 15 with no gaps, and Strike is the default for an unset field.
    /// </summary>
    [EnumMember(Value = "Strike")] Strike = 0,
    [EnumMember(Value = "Mag")] Mag = 1,
    [EnumMember(Value = "Delayed Egress Strike")] DelayedEgressStrike = 2,
    [EnumMember(Value = "Delayed Egress Mag")] DelayedEgressMag = 3,
    [EnumMember(Value = "LA Method B Strike")] LAMethodBStrike = 4,
    [EnumMember(Value = "LA Method B Mag")] LAMethodBMag = 5,
    /// <summary>
    /// The label contains spaces and slashes ("No Lock / No Door"), so the label, not NoLockNoDoor,
    /// is what gets matched on deserialization.
    /// </summary>
    [EnumMember(Value = "No Lock / No Door")] NoLockNoDoor = 6,
    [EnumMember(Value = "Type C Elevator")] TypeCElevator = 7,
    [EnumMember(Value = "Type A/D Elevator")] TypeADElevator = 8,
    [EnumMember(Value = "Zone Alarm Contacts")] ZoneAlarmContacts = 9,
    [EnumMember(Value = "Panic Alarm Contacts")] PanicAlarmContacts = 10,
    [EnumMember(Value = "Garage Arm or Gate")] GarageArmOrGate = 11,
    [EnumMember(Value = "Turnstile")] Turnstile = 12,
    [EnumMember(Value = "Checkin/Checkout Reader")] CheckinCheckoutReader = 13,
    [EnumMember(Value = "Prop Contacts")] PropContacts = 14,
    [EnumMember(Value = "Mechanical Contacts")] MechanicalContacts = 15
  }
}
