/*
 * Records one module subscription for an enterprise: enterprise and module ids, the module name,
 * and an integer ModuleFlag that is not interpreted here.
 */
using System;
using System.Runtime.Serialization;

namespace quabeRa.Model
{
    [Serializable]
    public class EnterpriseSubscription
    {
        [DataMember]
        public int EnterpriseId { get; set; }
        [DataMember]
        public int ModuleId { get; set; }
        [DataMember]
        public string ModuleName { get; set; }
        [DataMember]
        public int ModuleFlag { get; set; }

    }
}
