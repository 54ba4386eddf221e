/*
 * Plain records keyed by building: a module subscription for an institution in a building, a
 * building's address, and a floor with the id of its default down floor. Only
 * ElevatorBuildingAddress lacks the Serializable attribute.
 */
using System;

namespace quabeRa.Helper
{
    [Serializable]
    public class InstitutionSubscription
    {
        public int BuildingId { get; set; }
        public int InstId { get; set; }
        public int ModuleId { get; set; }
        public string ModuleName { get; set; }
    }
    public class ElevatorBuildingAddress
    {
        public int BuildingId { get; set; }
        public string BuildingAddress { get; set; }
    }

    [Serializable]
    public class BuildingFloor
    {
        public int FloorId { get; set; }
        public int BuildingId { get; set; }
        public int DefaultDownFloorId { get; set; }

    }
}
