using System.Collections.Generic;

namespace alraVo.Common
{
    /// <summary>
    /// A feature flag as the app stores it: the flag's name and the enterprises it is on for.
    /// </summary>
    public class Feature
    {
        /// <summary>
        /// Name of the flag, as in FeatureFlagName.
        /// </summary>
        public string FeatureFlagName { get; set; }

        /// <summary>
        /// Ids of the enterprises the flag is on for; null means every enterprise.
        /// </summary>
        public List<string> EnterpriseIds { get; set; }
    }
}
