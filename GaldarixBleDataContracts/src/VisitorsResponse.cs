/*
 * Data contract for one visitor: ID, name, contact details, a visit date range with earliest and
 * latest times, and a recurring-visit flag.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContractAttribute]
    public class VisitorsResponse
    {
        [DataMemberAttribute]
        public int Id { get; set; }

        [DataMemberAttribute]
        public string Name { get; set; }

        [DataMemberAttribute]
        public string MobileNumber { get; set; }

        [DataMemberAttribute]
        public string Email { get; set; }

        /// <summary>
        /// Dates and times are all strings, so this contract does no parsing or range check.
        /// </summary>
        [DataMemberAttribute]
        public string StartDate { get; set; }

        [DataMemberAttribute]
        public string EndDate { get; set; }

        [DataMemberAttribute]
        public string EarliestTime { get; set; }

        [DataMemberAttribute]
        public string LatestTime { get; set; }

        [DataMemberAttribute]
        public bool IsRecurringVisit { get; set; }
    }
}
