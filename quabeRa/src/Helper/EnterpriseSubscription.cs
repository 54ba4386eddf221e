/*
 * Serializable record linking an enterprise to one module by id and name.
 */
using System;

namespace quabeRa.Helper
{
    [Serializable]
    public class EnterpriseSubscription
    {
        public int EnterpriseId { get; set; }
        public int ModuleId { get; set; }
        public string ModuleName { get; set; }
    }
}
