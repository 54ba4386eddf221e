/*
 * Data contract for one preference entry: an id, a name, an integer value and an OperationType.
 */
using System.Runtime.Serialization;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class UserPreferences
    {
        [DataMember]
        public int ID
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public int Value
        {
            get;
            set;
        }

        /// <summary>
        /// Unset, this reads as OperationType.None (0).
        /// </summary>
        [DataMember]
        public OperationType OperationType
        {
            get;
            set;
        }
    }
}
