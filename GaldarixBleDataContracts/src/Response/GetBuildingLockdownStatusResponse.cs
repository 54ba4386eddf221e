/*
 * Holds a list of BuildingLockdownStatus entries as its single member; the list is null when
 * unset.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    public class GetBuildingLockdownStatusResponse
    {
        [DataMember]
        public List<BuildingLockdownStatus> BuildingLockdownStatusList { get; set; }

    }
}
