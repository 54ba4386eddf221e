/*
 * Provisioning data request identified only by a card holder ID.
 */
namespace Galdarix.Ble.DataContracts.Request
{
    public class GetProvisioningDataRequest
    {
        public int CardHolderId { get; set; }
    }
}
