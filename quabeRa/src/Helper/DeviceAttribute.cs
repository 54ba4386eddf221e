/*
 * Serializable pair of an integer Id and a string Value for one device attribute.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Helper
{
    [Serializable]
    public class DeviceAttribute
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
}
