/*
 * Models one hardware signal. Only Designator and Status are data members, so data contract
 * serialization leaves out the object id, kind, names, value, change date and both computed
 * properties, StatusType and SignalType.
 */
using System;
using System.Runtime.Serialization;
using AldaTra.Entities.Enum;
namespace AldaTra.Entities
{
    [DataContract]
    public class Signal
    {
        public int ObjectID { get; set; }
        [DataMember]
        public string Designator { get; set; }
        public ObjectKind ObjectKind { get; set; }
        public string PointName { get; set; }
        public Nomenclature Nomenclature { get; set; }
        public string SchedType { get; set; }
        [DataMember]
        public bool? Status { get; set; }
        public double? Value { get; set; }
        /// <summary>
        /// A null Status and a false Status both give Restore; only true gives Active.
        /// </summary>
        public StatusType StatusType => 
            Status == true ? StatusType.Active : StatusType.Restore;
        public SignalType SignalType {
            get {
                switch (this.ObjectKind)
                {
                    case ObjectKind.GENERIC_EVENT_INPUT_OBJECT:
                    case ObjectKind.GENERIC_STATE_INPUT_OBJECT:
                    case ObjectKind.GENERIC_VALUE_INPUT_OBJECT:
                        return SignalType.Input;
                    case ObjectKind.GENERIC_EVENT_OUTPUT_OBJECT:
                    case ObjectKind.GENERIC_STATE_OUTPUT_OBJECT:
                    case ObjectKind.GENERIC_VALUE_OUTPUT_OBJECT:
                        return SignalType.Output;
                    // A kind outside the six generic input and output kinds falls back to Input.
                    default: return SignalType.Input;
                }
            }
        }

        public DateTime? LastStateChangeDate { get; set; }
    }
}
