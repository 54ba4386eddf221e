/*
 * Has no members; an instance carries no fields when serialized.
 */
namespace Galdarix.Ble.DataContracts.Request {
    public class LocationDetailsRequest
    {

    }
}
