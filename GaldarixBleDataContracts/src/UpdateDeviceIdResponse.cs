/*
 * Adds no members, so it holds only ResponseBase's four fields.
 */
namespace Galdarix.Ble.DataContracts
{
    public class UpdateDeviceIdResponse : ResponseBase
    {
    }
}
