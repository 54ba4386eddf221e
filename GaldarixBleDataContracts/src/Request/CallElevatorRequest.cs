/*
 * Elevator call request that carries the caller's name, the building, the current floor and the
 * destination (as both a label and an ID), plus a direction.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Request
{
    [DataContract]
    public class CallElevatorRequest
    {
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string DestinationFloorLabel { get; set; }

        [DataMember]
        public string BuildingNumber { get; set; }

        /// <summary>
        /// An unset direction defaults to 0, which is neither Up (1) nor Down (2).
        /// </summary>
        [DataMember]
        public CallElavatorDirection CallElavatorDirection { get; set; }

        [DataMember]
        public int FloorID { get; set; }

        [DataMember]
        public int DestinationFloorID { get; set; }
    }
}
