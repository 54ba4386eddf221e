/*
 * Serializable request naming a list of cardholder IDs, plus integer enterprise and building IDs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class SafetyStatusNotifyUsersRequest
    {
        /// <summary>
        /// The list is not created here, so CardHolders is null until assigned. Both IDs are 0 when
        /// unset.
        /// </summary>
        private List<int> _CardHolders;
        private int _EnterpriseId;
        private int _BuildingId;

        [DataMember]
        public List<int> CardHolders
        {
            get { return this._CardHolders; }
            set { this._CardHolders = value; }
        }
        [DataMember]
        public int EnterpriseId
        {
            get { return this._EnterpriseId; }
            set { this._EnterpriseId = value; }
        }
        [DataMember]
        public int BuildingId
        {
            get { return this._BuildingId; }
            set { this._BuildingId = value; }
        }
    }
}
