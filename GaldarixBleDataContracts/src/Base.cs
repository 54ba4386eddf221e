/*
 * Data contract for a named, described item with test tracking and a QR code value, keyed by a
 * string Id.
 */
namespace Galdarix.Ble.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class Base
    {
        [DataMemberAttribute]
        public string Id { get; set; }

        [DataMemberAttribute]
        public string Name { get; set; }

        [DataMemberAttribute]
        public string Description { get; set; }

        /// <summary>
        /// Non-nullable DateTime, so an item that was never tested still carries DateTime.MinValue
        /// rather than null.
        /// </summary>
        [DataMemberAttribute]
        public DateTime LastTestedDate  {get; set;}

        [DataMemberAttribute]
        public string TestedBy { get; set; }

        [DataMemberAttribute]
        public string QRCode { get; set; }
    }
}
