/*
 * Groups cardholder location records into safe, need-help and status lists, plus a list of card
 * IDs. The four lists are independent, and nothing here stops one cardholder from appearing in
 * more than one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class NewVirtualRoomResponse
    {
        [DataMember]
        public List<CardHolderLocationDetails> SafeCardHolders { get; set; }
        [DataMember]
        public List<CardHolderLocationDetails> NeedHelpCardHolders { get; set; }
        [DataMember]
        public List<CardHolderLocationDetails> CardHolderStatus { get; set; }

        [DataMember]
        public List<int> CardIds { get; set; }
    }
}
