using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// Class Virtual Room Response.
    /// </summary>
    [DataContract]
    public class VirtualRoomResponse
    {
        /// <summary>
        /// Represents total check ins.
        /// </summary>
        [DataMember]
        public int TotalCheckins { get; set; }

        /// <summary>
        /// Represents needhelp count.
        /// </summary>
        [DataMember]
        public int NeedHelpCount { get; set; }

        /// <summary>
        /// Represents safe count.
        /// </summary>
        [DataMember]
        public int SafeCount { get; set; }

        /// <summary>
        /// Represents not responded cardholders count.
        /// </summary>
        [DataMember]
        public int NotRespondedCardHoldersCount { get; set; }

        /// <summary>
        /// Represents safe card holders.
        /// </summary>
        [DataMember]
        public List<CardHolderLocationDetails> SafeCardHolders { get; set; }

        /// <summary>
        /// Represents need help card holders.
        /// </summary>
        [DataMember]
        public List<CardHolderLocationDetails> NeedHelpCardHolders { get; set; }

        /// <summary>
        /// Represents card holders not responded.
        /// </summary>
        [DataMember]
        public List<int> CardHoldersNotResponded { get; set; }
    }
}
