/*
 * Wraps beacon configurations in one list; without [DataContract], every public property is
 * serialized.
 */
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts
{
    public class BeaconConfigResponse
    {
        public List<BeaconConfiguration> BeaconList { get; set; }
    }
}
