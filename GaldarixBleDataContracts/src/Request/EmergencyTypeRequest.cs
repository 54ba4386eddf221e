/*
 * Has no DataContract attributes, so DataContractSerializer serializes every public property of
 * it.
 */
namespace Galdarix.Ble.DataContracts.Request
{
    public class EmergencyTypeRequest
    {
        public int EnterpriseId { get; set; }
        public int BuildingId { get; set; }        
    }
}
