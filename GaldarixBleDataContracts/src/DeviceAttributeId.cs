/*
 * Plain enum, not a data contract, whose only member AttributeId equals 1.
 */
namespace Galdarix.Ble.DataContracts
{
    public enum DeviceAttributeId
    {
        AttributeId = 1
    }
}
