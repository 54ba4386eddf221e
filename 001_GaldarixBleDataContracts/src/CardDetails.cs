using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// All card identifiers are strings, so leading zeros or non-numeric values pass unchanged.
    /// </summary>
    [DataContract]
    public class CardDetails
    {
        #region Properties

        [DataMember]
        public string ExternalNumber { get; set; }
        [DataMember]
        public string CardID { get; set; }
        [DataMember]
        public string VirtualCard { get; set; }
        #endregion Properties
    }
}
