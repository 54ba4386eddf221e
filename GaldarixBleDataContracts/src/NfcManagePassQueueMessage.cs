/*
 * NFC queue message that also lists deleted card details and, separately, the reference
 * identifiers of deleted cards, both as strings.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    [DataContractAttribute]
    public class NfcManagePassQueueMessage : NfcQueueMessage
    {
        [DataMemberAttribute]
        public List<string> DeletedCardDetails { get; set; }

        [DataMemberAttribute]
        public List<string> ReferenceIdentifiersDeletedCardDetails { get; set; }
    }
}
