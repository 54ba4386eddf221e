/*
 * One request covers several hotspots, since HotspotId is a list of IDs.
 */
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts.Request
{
    public class StatusFinalizeRequest
    {
        public List<int> HotspotId { get; set; }
    }
}
