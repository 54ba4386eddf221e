/*
 * Serializable records for elevator floors. ElevatorDetails names a floor in a building with its
 * code, button label, number and elevator type. CurrentFloorDetails pairs one such floor with the
 * time it was selected.
 */
using System;

namespace quabeRa.Helper
{
    [Serializable]
    public class ElevatorDetails
    {
        public int BuildingId { get; set; }
        public string BuildingNumber { get; set; }
        public int FloorId { get; set; }
        public string FloorCode { get; set; }
        public string ButtonLabel { get; set; }
        public int FloorNumber { get; set; }
        public int ElevatorType { get; set; }
    }

    [Serializable]
    public class CurrentFloorDetails
    {
        public ElevatorDetails ElevatorDetail { get; set; }
        public DateTime SelectionTime { get; set; }
    }
}
