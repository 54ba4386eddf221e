// Stand-in for Mono.Android's Java.Security.Spec: the parameter and key specs that the "EC" key
// pair generator and key factory take.
namespace Java.Security.Spec
{
    /// <summary>
    /// Parameters of an algorithm.
    /// </summary>
    public partial interface IAlgorithmParameterSpec : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// A key's material.
    /// </summary>
    public partial interface IKeySpec : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// A named EC curve ("secp256r1").
    /// </summary>
    public partial class ECGenParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        /// <summary>
        /// Names the curve.
        /// </summary>
        public ECGenParameterSpec(string stdName)
        {
            Name = stdName;
        }

        /// <summary>
        /// The curve's name.
        /// </summary>
        public string Name { get; }
    }

    /// <summary>
    /// A key in an encoded form.
    /// </summary>
    public abstract partial class EncodedKeySpec : Java.Lang.Object, IKeySpec
    {
        private readonly byte[] encodedKey;

        /// <summary>
        /// Keeps a copy of the encoded key.
        /// </summary>
        protected EncodedKeySpec(byte[] encodedKey)
        {
            this.encodedKey = (byte[])encodedKey.Clone();
        }

        /// <summary>
        /// The name of the encoding.
        /// </summary>
        public abstract string Format { get; }

        /// <summary>
        /// A copy of the encoded key.
        /// </summary>
        public virtual byte[] GetEncoded()
        {
            return (byte[])encodedKey.Clone();
        }
    }

    /// <summary>
    /// A public key as X.509 SubjectPublicKeyInfo DER.
    /// </summary>
    public partial class X509EncodedKeySpec : EncodedKeySpec
    {
        /// <summary>
        /// Wraps the DER.
        /// </summary>
        public X509EncodedKeySpec(byte[] encodedKey)
            : base(encodedKey)
        {
        }

        /// <summary>
        /// "X.509".
        /// </summary>
        public override string Format
        {
            get { return "X.509"; }
        }
    }
}
