/*
 * Holds two unattributed wrappers: building floor plans as FloorPlans items, and checked-in
 * buildings as CheckedInBuilding items.
 */
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts.Response
{
    public class BuildingDataResponse
    {
        public List<FloorPlans> FloorPlanList { get; set; }

    }

    public class CheckedInBuildingsResponse
    {
        public List<CheckedInBuilding> Buildings { get; set; }
    }
}
