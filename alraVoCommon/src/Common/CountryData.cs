/*
 * Data contract for one country: its id, name, flag, code, dial code and the allowed length range
 * for a mobile number.
 */
using System.Runtime.Serialization;

namespace alraVo.Common.Common
{
    [DataContract]
    public class CountryData
    {
        [DataMember]
        public int CountryId { get; set; }

        [DataMember]
        public string CountryName { get; set; }

        [DataMember]
        public string CountryFlag { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        [DataMember]
        public string CountryDialCode { get; set; }

        /// <summary>
        /// Both length bounds are held as text, so a numeric comparison needs them parsed first.
        /// </summary>
        [DataMember]
        public string CountryMobileMinLength { get; set; }

        [DataMember]
        public string CountryMobileMaxLength { get; set; }
    }
}
