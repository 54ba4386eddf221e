/*
 * Returns its results as a list of StatusFinalize entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class StatusFinalizeResponse
    {
        [DataMember]
        public List<StatusFinalize> StatusFinalizeList { get; set; }

    }
}
