/*
 * Plain message holding enterprise IDs and a test-group subscription switch.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Collections.Generic;

    public class EntTestGroupSubscriptionMessage
    {
        /// <summary>
        /// Starts as an empty list, so callers can add IDs without a null check.
        /// </summary>
        public List<int> EnterpriseId { get; set; } = new List<int>();

        public bool IsAlertTestGroupSubscribed { get; set; }
    }
}
