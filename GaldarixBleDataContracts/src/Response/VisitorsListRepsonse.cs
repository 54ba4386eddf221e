/*
 * Returns visitors as a list plus a separate RecordCount, which nothing here ties to the list's
 * length.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class VisitorsListRepsonse
    {
        [DataMember]
        public List<VisitorsResponse> VisitorList { get; set; }

        [DataMember]
        public int RecordCount { get; set; }
    }
}
