// Stand-in for Mono.Android's Java.Security.Cert: the certificate that the Android key store keeps
// with each generated key pair (it carries the public key).
namespace Java.Security.Cert
{
    /// <summary>
    /// A certificate.
    /// </summary>
    public abstract partial class Certificate : Java.Lang.Object
    {
        /// <summary>
        /// Creates a certificate of the type ("X.509").
        /// </summary>
        protected Certificate(string type)
        {
            Type = type;
        }

        /// <summary>
        /// The certificate's type.
        /// </summary>
        public string Type { get; }

        /// <summary>
        /// The certified public key.
        /// </summary>
        public abstract IPublicKey PublicKey { get; }
    }

    /// <summary>
    /// The self-signed certificate the key store makes for a generated key pair.
    /// </summary>
    internal sealed class StandInCertificate : Certificate
    {
        private readonly IPublicKey publicKey;

        internal StandInCertificate(IPublicKey publicKey)
            : base("X.509")
        {
            this.publicKey = publicKey;
        }

        public override IPublicKey PublicKey
        {
            get { return publicKey; }
        }
    }
}
