/*
 * Serializable emergency report entry carrying the reporter, message text, image name, URL and
 * status; the plain AmazonImage class beside it pairs an image URL with a description.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class GetEmergencyReportInfo
    {
        [DataMember]
        public string EcGuid { get; set; }
        [DataMember]
        public string EmergencyReportId { get; set; }
        [DataMember]
        public int ReportedBy { get; set; }
        [DataMember]
        public bool IsSender { get; set; }
        [DataMember]
        public string TextMessage { get; set; }
        [DataMember]
        public string ImageName { get; set; }
        [DataMember]
        public string LastUpdateDate { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public bool IsIc { get; set; }
        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public EmergencyReportStatus Status { get; set; }
    }

    /// <summary>
    /// Without DataContract or DataMember attributes, this class relies on its serializer's default
    /// handling of public properties.
    /// </summary>
    public class AmazonImage
    {
        public string ImageUrl { get; set; }
        public string Desc { get; set; }
    }
}
