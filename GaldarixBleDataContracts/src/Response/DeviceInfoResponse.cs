/*
 * Declares a response type with no members, so it serializes to an empty object.
 */
namespace Galdarix.Ble.DataContracts.Response
{
    public class DeviceInfoResponse
    {
    }
}
