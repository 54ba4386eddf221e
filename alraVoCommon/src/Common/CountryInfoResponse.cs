/*
 * Data contract that carries the whole list of CountryData records.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace alraVo.Common.Common
{
    [DataContract]
     public class CountryInfoResponse
    {
        [DataMember]
        public List<CountryData> CountriesList { get; set; }
    }
}
