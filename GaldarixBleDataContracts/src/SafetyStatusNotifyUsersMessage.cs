/*
 * Plain class grouping a list of cardholder ids with one enterprise id and one building id.
 */
using System.Collections.Generic;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    public class SafetyStatusNotifyUsersMessage
    {
        /// <summary>
        /// Cardholders is null until assigned.
        /// </summary>
        public List<int> Cardholders { get; set; }
        public int EnterpriseId { get; set; }
        public int BuildingId { get; set; }
    }
}
