/*
 * Kinds of system object, serialized through the data contract "ObjectKind". Each member's
 * serialized text is the same as its own identifier. Numbering starts at 1, so
 * default(ObjectKind), which is 0, has no name. The values run up to 48, and no member is given 8.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities.Enum
{
  [DataContract(Name = "ObjectKind")]
  public enum ObjectKind
  {
    /// <summary>
    /// Member text and identifier match on every line, so renaming a member also means changing its
    /// EnumMember value to keep the serialized form the same.
    /// </summary>
    [EnumMember(Value = "REALM_OBJECT")] REALM_OBJECT = 1,
    [EnumMember(Value = "EP_OBJECT")] EP_OBJECT = 2,
    [EnumMember(Value = "ARTIFICIAL_OBJECT")] ARTIFICIAL_OBJECT = 3,
    [EnumMember(Value = "SENSOR_LOOP_OBJECT")] SENSOR_LOOP_OBJECT = 4,
    [EnumMember(Value = "RIM_OBJECT")] RIM_OBJECT = 5,
    [EnumMember(Value = "RIM_INPUT_OBJECT")] RIM_INPUT_OBJECT = 6,
    [EnumMember(Value = "RIM_OUTPUT_OBJECT")] RIM_OUTPUT_OBJECT = 7,
    [EnumMember(Value = "SENSOR_CARD_OBJECT")] SENSOR_CARD_OBJECT = 9,
    [EnumMember(Value = "AUTH_CLASS_OBJECT")] AUTH_CLASS_OBJECT = 10,
    [EnumMember(Value = "ZONE_OBJECT")] ZONE_OBJECT = 11,
    [EnumMember(Value = "VARIABLE_OBJECT")] VARIABLE_OBJECT = 12,
    [EnumMember(Value = "ERROR_DRIVER_OBJECT")] ERROR_DRIVER_OBJECT = 13,
    [EnumMember(Value = "ERROR_OBJECT")] ERROR_OBJECT = 14,
    [EnumMember(Value = "WHEN_OPERATION_OBJECT")] WHEN_OPERATION_OBJECT = 15,
    [EnumMember(Value = "AT_OPERATION_OBJECT")] AT_OPERATION_OBJECT = 16,
    [EnumMember(Value = "UNKNOWN_ZONE_OBJECT")] UNKNOWN_ZONE_OBJECT = 17,
    [EnumMember(Value = "CALCULATE_OPERATION_OBJECT")] CALCULATE_OPERATION_OBJECT = 18,
    [EnumMember(Value = "ACTIVITY_MAP_OBJECT")] ACTIVITY_MAP_OBJECT = 19,
    [EnumMember(Value = "POOL_OBJECT")] POOL_OBJECT = 20,
    [EnumMember(Value = "RECLIST_OBJECT")] RECLIST_OBJECT = 21,
    [EnumMember(Value = "WORKSTATION_OBJECT")] WORKSTATION_OBJECT = 22,
    [EnumMember(Value = "OPERATOR_OBJECT")] OPERATOR_OBJECT = 23,
    [EnumMember(Value = "PRIVILEGE_OBJECT")] PRIVILEGE_OBJECT = 24,
    [EnumMember(Value = "GENERIC_READER_OBJECT")] GENERIC_READER_OBJECT = 25,
    [EnumMember(Value = "GENERIC_INTERFACE_OBJECT")] GENERIC_INTERFACE_OBJECT = 26,
    [EnumMember(Value = "GENERIC_EVENT_INPUT_OBJECT")] GENERIC_EVENT_INPUT_OBJECT = 27,
    [EnumMember(Value = "GENERIC_EVENT_OUTPUT_OBJECT")] GENERIC_EVENT_OUTPUT_OBJECT = 28,
    [EnumMember(Value = "GENERIC_STATE_INPUT_OBJECT")] GENERIC_STATE_INPUT_OBJECT = 29,
    [EnumMember(Value = "GENERIC_STATE_OUTPUT_OBJECT")] GENERIC_STATE_OUTPUT_OBJECT = 30,
    [EnumMember(Value = "GENERIC_VALUE_INPUT_OBJECT")] GENERIC_VALUE_INPUT_OBJECT = 31,
    [EnumMember(Value = "GENERIC_VALUE_OUTPUT_OBJECT")] GENERIC_VALUE_OUTPUT_OBJECT = 32,
    [EnumMember(Value = "GENERIC_LOCALE_INPUT_OBJECT")] GENERIC_LOCALE_INPUT_OBJECT = 33,
    [EnumMember(Value = "GENERIC_LOCALE_OUTPUT_OBJECT")] GENERIC_LOCALE_OUTPUT_OBJECT = 34,
    [EnumMember(Value = "IMAGE_OBJECT")] IMAGE_OBJECT = 35,
    [EnumMember(Value = "GENERIC_STRING_OUTPUT_OBJECT")] GENERIC_STRING_OUTPUT_OBJECT = 36,
    /// <summary>
    /// This member and the next share the value 37, so the two compare equal. Converting 37 back to
    /// a name can give only one of them.
    /// </summary>
    [EnumMember(Value = "Z3_CARD_OBJECT")] Z3_CARD_OBJECT = 37,
    [EnumMember(Value = "LONG_CARD_OBJECT")] LONG_CARD_OBJECT = 37,
    [EnumMember(Value = "EVENT_OBJECT")] EVENT_OBJECT = 38,
    [EnumMember(Value = "TEMPLATE_OBJECT")] TEMPLATE_OBJECT = 39,
    [EnumMember(Value = "BARCODE_CARD_OBJECT")] BARCODE_CARD_OBJECT = 40,
    [EnumMember(Value = "SCHEDULE_OBJECT")] SCHEDULE_OBJECT = 41,
    [EnumMember(Value = "LOCATION_OBJECT")] LOCATION_OBJECT = 42,
    [EnumMember(Value = "CAMERA_OBJECT")] CAMERA_OBJECT = 43,
    [EnumMember(Value = "CARDHOLDER_OBJECT")] CARDHOLDER_OBJECT = 44,
    [EnumMember(Value = "ROLE_OBJECT")] ROLE_OBJECT = 45,
    [EnumMember(Value = "SCHEDULE_GROUP_OBJECT")] SCHEDULE_GROUP_OBJECT = 46,
    [EnumMember(Value = "BUILDING_OBJECT")] BUILDING_OBJECT = 47,
    /// <summary>
    /// The comma after the last member is legal in C#, and further kinds can follow it.
    /// </summary>
    [EnumMember(Value = "HOLIDAY_OBJECT")] HOLIDAY_OBJECT = 48,

  }
}
