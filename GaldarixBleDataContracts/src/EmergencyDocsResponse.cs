/*
 * Defines a response that returns a list of emergency documents plus one UrlExpiration string kept
 * beside the list rather than on each EmergencyDoc entry. Only members marked DataMember are read
 * and written by the serializer, and each EmergencyDoc field is a separate nullable string. The
 * list stays null when the payload omits it, so readers should check before iterating.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class EmergencyDocsResponse
    {
        [DataMember]
        public List<EmergencyDoc> EmergencyDocs { get; set; }

        [DataMember]
        public string UrlExpiration { get; set; }
    }

    [DataContract]
    public class EmergencyDoc
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string Desc { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TypeId { get; set; }

        [DataMember]
        public string EmergencyDocType { get; set; }

        [DataMember]
        public string EmergencyDocId { get; set; }
    }
}
