/*
 * Data contract pairing a BLE key string with a DateTime.
 */
using System;
using System.Runtime.Serialization;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class ValidKey
    {
        [DataMember]
        public string BleKey { get; set; }

        /// <summary>
        /// Unset, this is DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime ValidDate { get; set; }
    }
}
