/*
 * Data contract reporting whether one building, given by numeric ID and string number, is under
 * lockdown.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class BuildingLockdownStatus
    {
        [DataMemberAttribute]
        public int BuildingID { get; set; }

        [DataMemberAttribute]
        public string BuildingNumber { get; set; }

        [DataMemberAttribute]
        public bool IsBuildingLockDown { get; set; }
    }
}
