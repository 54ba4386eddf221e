/*
 * Response carrying help text as a plain list of strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AldaTra.Entities.Response
{    [DataContract]
    public class HelpResponse
    {
        [DataMember] public List<string> Help { get; set; }
    }
}
