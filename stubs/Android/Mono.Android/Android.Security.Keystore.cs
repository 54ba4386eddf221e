// Stand-in for Mono.Android's Android.Security.Keystore: the spec of a key to generate in the
// Android key store (alias, purposes, curve, block modes) and its constants.
using System;

namespace Android.Security.Keystore
{
    /// <summary>
    /// What a key store key may be used for.
    /// </summary>
    [Flags]
    public enum KeyStorePurpose
    {
        /// <summary>Encryption.</summary>
        Encrypt = 1,
        /// <summary>Decryption.</summary>
        Decrypt = 2,
        /// <summary>Signing.</summary>
        Sign = 4,
        /// <summary>Verification.</summary>
        Verify = 8,
        /// <summary>Wrapping keys.</summary>
        WrapKey = 32,
        /// <summary>Key agreement.</summary>
        AgreeKey = 64,
    }

    /// <summary>
    /// Names of algorithms and digests.
    /// </summary>
    public static partial class KeyProperties
    {
        /// <summary>
        /// Elliptic curve keys.
        /// </summary>
        public const string KeyAlgorithmEc = "EC";

        /// <summary>
        /// AES keys.
        /// </summary>
        public const string KeyAlgorithmAes = "AES";

        /// <summary>
        /// SHA-256.
        /// </summary>
        public const string DigestSha256 = "SHA-256";

        /// <summary>
        /// Cipher block chaining.
        /// </summary>
        public const string BlockModeCbc = "CBC";

        /// <summary>
        /// PKCS#7 padding.
        /// </summary>
        public const string EncryptionPaddingPkcs7 = "PKCS7Padding";
    }

    /// <summary>
    /// How to generate a key pair in the Android key store.
    /// </summary>
    public sealed partial class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        private KeyGenParameterSpec(Builder builder)
        {
            KeystoreAlias = builder.Alias;
            Purposes = builder.Purposes;
            KeySize = builder.KeySizeValue;
            AlgorithmParameterSpec = builder.ParameterSpec;
            IsStrongBoxBacked = builder.StrongBox;
            IsUserAuthenticationRequired = builder.UserAuthentication;
            IsRandomizedEncryptionRequired = builder.RandomizedEncryption;
            Digests = builder.DigestNames;
            BlockModes = builder.BlockModeNames;
            EncryptionPaddings = builder.PaddingNames;
        }

        /// <summary>
        /// The alias the key is stored under.
        /// </summary>
        public string KeystoreAlias { get; }

        /// <summary>
        /// What the key may be used for.
        /// </summary>
        public KeyStorePurpose Purposes { get; }

        /// <summary>
        /// Key size in bits, or -1.
        /// </summary>
        public int KeySize { get; }

        /// <summary>
        /// The curve, or null.
        /// </summary>
        public Java.Security.Spec.IAlgorithmParameterSpec AlgorithmParameterSpec { get; }

        /// <summary>
        /// Whether StrongBox was asked for.
        /// </summary>
        public bool IsStrongBoxBacked { get; }

        /// <summary>
        /// Whether use needs the user to authenticate.
        /// </summary>
        public bool IsUserAuthenticationRequired { get; }

        /// <summary>
        /// Whether encryption must be randomized.
        /// </summary>
        public bool IsRandomizedEncryptionRequired { get; }

        /// <summary>
        /// Digests the key may be used with.
        /// </summary>
        public string[] Digests { get; }

        /// <summary>
        /// Block modes the key may be used with.
        /// </summary>
        public string[] BlockModes { get; }

        /// <summary>
        /// Encryption paddings the key may be used with.
        /// </summary>
        public string[] EncryptionPaddings { get; }

        /// <summary>
        /// Builds a KeyGenParameterSpec.
        /// </summary>
        public sealed partial class Builder : Java.Lang.Object
        {
            internal readonly string Alias;

            internal readonly KeyStorePurpose Purposes;

            internal int KeySizeValue = -1;

            internal Java.Security.Spec.IAlgorithmParameterSpec ParameterSpec;

            internal bool StrongBox;

            internal bool UserAuthentication;

            internal bool RandomizedEncryption = true;

            internal string[] DigestNames = new string[0];

            internal string[] BlockModeNames = new string[0];

            internal string[] PaddingNames = new string[0];

            /// <summary>
            /// A spec for a key under the alias with the purposes.
            /// </summary>
            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                Alias = keystoreAlias;
                Purposes = purposes;
            }

            /// <summary>
            /// Asks for StrongBox.
            /// </summary>
            public Builder SetIsStrongBoxBacked(bool isStrongBoxBacked)
            {
                StrongBox = isStrongBoxBacked;
                return this;
            }

            /// <summary>
            /// Whether use needs the user to authenticate.
            /// </summary>
            public Builder SetUserAuthenticationRequired(bool required)
            {
                UserAuthentication = required;
                return this;
            }

            /// <summary>
            /// The digests the key may be used with.
            /// </summary>
            public Builder SetDigests(params string[] digests)
            {
                DigestNames = digests;
                return this;
            }

            /// <summary>
            /// The block modes the key may be used with.
            /// </summary>
            public Builder SetBlockModes(params string[] blockModes)
            {
                BlockModeNames = blockModes;
                return this;
            }

            /// <summary>
            /// The encryption paddings the key may be used with.
            /// </summary>
            public Builder SetEncryptionPaddings(params string[] paddings)
            {
                PaddingNames = paddings;
                return this;
            }

            /// <summary>
            /// Whether encryption must be randomized.
            /// </summary>
            public Builder SetRandomizedEncryptionRequired(bool required)
            {
                RandomizedEncryption = required;
                return this;
            }

            /// <summary>
            /// Key size in bits.
            /// </summary>
            public Builder SetKeySize(int keySize)
            {
                KeySizeValue = keySize;
                return this;
            }

            /// <summary>
            /// The curve (ECGenParameterSpec).
            /// </summary>
            public Builder SetAlgorithmParameterSpec(Java.Security.Spec.IAlgorithmParameterSpec spec)
            {
                ParameterSpec = spec;
                return this;
            }

            /// <summary>
            /// The spec.
            /// </summary>
            public KeyGenParameterSpec Build()
            {
                return new KeyGenParameterSpec(this);
            }
        }
    }
}
