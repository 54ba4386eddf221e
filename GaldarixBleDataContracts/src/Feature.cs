/*
 * Feature flag name with the enterprise IDs, as strings, it applies to.
 */
namespace Galdarix.Ble.DataContracts
{
    using System.Collections.Generic;

    public class Feature
    {
        public string FeatureFlag { get; set; }

        /// <summary>
        /// Explicitly null until assigned, unlike the int list in EntTestGroupSubscriptionMessage.
        /// </summary>
        public List<string> EnterpriseId { get; set; } = null;
    }
}
