/*
 * Response returning a list of StatusFinalize results, each pairing a Location with its
 * diagnostics.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AldaTra.Entities.Response
{   [DataContract]
    public class StatusFinalizeResponse
    {
        [DataMember]
        public List<StatusFinalize> StatusFinalizeList { get; set; }
    }
}
