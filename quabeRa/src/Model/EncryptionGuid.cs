/*
 * Holds an enterprise id together with two guid strings, SourceGuid and a second guid; no
 * conversion between them happens here.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [Serializable]
    public class EncryptionGuid
    {
        [DataMember]
        public int Enterpriseid { get; set; }
        [DataMember]
        public string SourceGuid { get; set; }
        [DataMember]
        public string ObfuscatedGuid { get; set; }

    }
}
