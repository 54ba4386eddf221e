/*
 * Identifies an NFC card and its holder in two ways: a numeric card number and holder ID, plus a
 * GUID string for each. All four are plain auto-properties.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class NfcCardResponse
    {
        [DataMember]
        public int CardNumber
        {
            get;
            set;
        }
        [DataMember]
        public int CardHolderId
        {
            get;
            set;
        } 
        [DataMember]
        public string CardHolderGUID
        {
            get;
            set;
        } 
        [DataMember]
        public string CardGUID
        {
            get;
            set;
        } 
    }
}
