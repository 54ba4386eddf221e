/*
 * Extends Signal with Fault and Prop sub-signals, which are serialized along with the inherited
 * Designator and Status.
 */
using System.Runtime.Serialization;
using AldaTra.Entities.Enum;
namespace AldaTra.Entities
{
    [DataContract]
    public class SupervisedInput : Signal
    {
        [DataMember]
        public Signal Fault { get; set; }
        [DataMember]
        public Signal Prop { get; set; }
        /// <summary>
        /// Hides Signal.StatusType, so this priority applies only through a SupervisedInput-typed
        /// reference: a true Fault wins, then a true Prop, then a true Status gives Active, else
        /// Restore. The setter discards writes.
        /// </summary>
        public new StatusType StatusType {
            get => 
                Fault?.Status == true ? StatusType.Fault : (
                    Prop?.Status == true ? StatusType.Propped : (
                        Status == true ? StatusType.Active : StatusType.Restore));
            set { }
        }

        /// <summary>
        /// Returns null for null input; Fault and Prop are left null on the copy.
        /// </summary>
        public static SupervisedInput CopyToSupervisedInput(Signal signal)
        {
            return signal == null ? null 
            : new SupervisedInput { 
                ObjectID = signal.ObjectID, Designator = signal.Designator, 
                ObjectKind = signal.ObjectKind, PointName = signal.PointName,
                Nomenclature = signal.Nomenclature, SchedType = signal.SchedType,
                Status = signal.Status, Value = signal.Value,
                LastStateChangeDate = signal.LastStateChangeDate
            };
        }
    }
}
