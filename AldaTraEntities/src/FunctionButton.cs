/*
 * A Signal subtype that adds a display label and a RequireDuration flag; CopyToFunctionButton
 * builds one from a plain Signal.
 */
using System.Runtime.Serialization;

namespace AldaTra.Entities
{
    [DataContract]
    public class FunctionButton : Signal
    {
        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public bool RequireDuration { get; set; }

        /// <summary>
        /// Returns null for null input; otherwise copies the eight listed Signal members into a new
        /// object, leaving Label null, RequireDuration false and PointName unset, so callers set
        /// those afterwards, as HubStatus does.
        /// </summary>
        public static FunctionButton CopyToFunctionButton(Signal signal)
        {
            if (signal != null)
            {
                return new FunctionButton()
                {
                    ObjectID = signal.ObjectID,
                    Designator = signal.Designator,
                    ObjectKind = signal.ObjectKind,
                    Nomenclature = signal.Nomenclature,
                    SchedType = signal.SchedType,
                    Status = signal.Status,
                    Value = signal.Value,
                    LastStateChangeDate = signal.LastStateChangeDate
                };
            }

            return null;
        }
    }
}
