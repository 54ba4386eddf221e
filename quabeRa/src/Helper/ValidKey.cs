/*
 * Serializable pair of a BLE key string and its validity date.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Helper
{
    [Serializable]
    public class ValidKey
    {
        [DataMember]
        public string BleKey { get; set; }

        [DataMember]
        public DateTime ValidDate { get; set; }
    }
}
