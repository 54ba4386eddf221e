using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    /// <summary>
    /// One module a company subscribes to, listed by id and name.
    /// </summary>
    [DataContract]
    public class EnterpriseSubscription
    {
        #region Properties

        [DataMember]
        public int EnterpriseId { get; set; }
        [DataMember]
        public int ModuleId { get; set; }
        [DataMember]
        public string ModuleName { get; set; }
        /// <summary>
        /// Module flags; bit 64 lists the module on the registration success screen.
        /// </summary>
        [DataMember]
        public int ModuleFlag { get; set; }

        #endregion Properties
    }
}
