/*
 * Hardware kinds and hub roles for data contracts. Hub and Module are aliases that reuse the
 * values 0 and 1 of AxiomHub and AxiomModule, so each pair compares equal. Unknown sits apart at
 * 999999.
 */
using System.Runtime.Serialization;
namespace AldaTra.Entities.Enum
{
    [DataContract(Name = "HardwareType")]
    public enum HardwareType
    {
        [EnumMember(Value = "Unknown")] Unknown = 999999,
        [EnumMember(Value="Axiom Hub")] AxiomHub = 0,
        [EnumMember(Value="Axiom Module")] AxiomModule,
        /// <summary>
        /// Short names of the two kinds, as V7ServiceManager writes them.
        /// </summary>
        [EnumMember(Value="Hub")] Hub = AxiomHub,
        [EnumMember(Value="Module")] Module = AxiomModule
    }
    [DataContract]
    public enum HubType
    {
        /// <summary>
        /// Master starts at 1, which makes Secondary 2; no member has the value 0.
        /// </summary>
        [EnumMember(Value="Master")] Master = 1,
        [EnumMember(Value="Secondary")] Secondary
    }
}
