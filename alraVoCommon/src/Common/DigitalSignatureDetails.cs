/*
 * Holds a nonce together with a digital signature, both as strings.
 */
namespace alraVo.Common.Common
{
    public class DigitalSignatureDetails
    {
        public string Nonce { get; set; }
        public string DigitalSignature { get; set; }
    }
}
