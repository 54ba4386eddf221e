/*
 * Groups the security token, nonce and digital signature passed to IEmergencyManager calls.
 */
namespace alraVo.Common.Common
{
    public class SecurityParameters
    {
        public string SecurityToken { get; set; }
        public string Nonce { get; set; }
        public string DigitalSignature { get; set; }
    }
}
