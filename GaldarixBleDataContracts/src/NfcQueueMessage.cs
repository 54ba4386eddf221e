/*
 * Queue message carrying a source and an action string, one cardholder and a list of cards;
 * NfcManagePassQueueMessage extends it.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class NfcQueueMessage
    {
        [DataMemberAttribute]
        public string Source { get; set; }
        [DataMemberAttribute]
        public string Action { get; set; }
        [DataMemberAttribute]
        public CardHolderData CardHolderDetails { get; set; }
        /// <summary>
        /// Null unless set, not an empty list.
        /// </summary>
        [DataMemberAttribute]
        public List<CardData> CardDetails { get; set; }

    }
}
