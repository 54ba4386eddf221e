// Stand-in for Mono.Android's Javax.Crypto: "ECDH" key agreement (the raw shared x-coordinate, as
// Java gives it), secret keys, and the cipher type and exceptions the app names.
using System;
using System.Security.Cryptography;

namespace Javax.Crypto
{
    /// <summary>
    /// A secret (symmetric) key.
    /// </summary>
    public partial interface ISecretKey : Java.Security.IKey
    {
    }

    /// <summary>
    /// Agrees on a shared secret ("ECDH").
    /// </summary>
    public partial class KeyAgreement : Java.Lang.Object
    {
        private ECParameters? privateKey;

        private byte[] secret;

        private KeyAgreement(string algorithm)
        {
            Algorithm = algorithm;
        }

        /// <summary>
        /// The algorithm.
        /// </summary>
        public string Algorithm { get; }

        /// <summary>
        /// An agreement of the algorithm ("ECDH" only).
        /// </summary>
        public static KeyAgreement GetInstance(string algorithm)
        {
            if (!string.Equals(algorithm, "ECDH", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("no such algorithm: " + algorithm);
            }
            return new KeyAgreement(algorithm);
        }

        /// <summary>
        /// Starts with our private key.
        /// </summary>
        public void Init(Java.Security.IKey key)
        {
            privateKey = Java.Security.CryptoNames.PrivateParameters(key);
            secret = null;
        }

        /// <summary>
        /// Agrees with the other side's public key (ECDH has one phase, so lastPhase is true).
        /// </summary>
        public Java.Security.IKey DoPhase(Java.Security.IKey key, bool lastPhase)
        {
            if (privateKey == null)
            {
                throw new InvalidOperationException("KeyAgreement not initialized");
            }
            var other = Java.Security.CryptoNames.PublicParameters(key);
            using (var mine = ECDiffieHellman.Create(privateKey.Value))
            using (var theirs = ECDiffieHellman.Create(other))
            {
                secret = mine.DeriveRawSecretAgreement(theirs.PublicKey);
            }
            return null;
        }

        /// <summary>
        /// The shared secret (the x-coordinate of the shared point); starts over.
        /// </summary>
        public byte[] GenerateSecret()
        {
            if (secret == null)
            {
                throw new InvalidOperationException("Key agreement has not been completed yet");
            }
            var result = secret;
            secret = null;
            return result;
        }

        /// <summary>
        /// The shared secret as a secret key of the algorithm; starts over.
        /// </summary>
        public ISecretKey GenerateSecret(string algorithm)
        {
            return new Javax.Crypto.Spec.SecretKeySpec(GenerateSecret(), algorithm);
        }
    }

    /// <summary>
    /// A cipher (only named: the app reads it from a biometric CryptoObject).
    /// </summary>
    public partial class Cipher : Java.Lang.Object
    {
    }

    /// <summary>
    /// Bad padding in decrypted data.
    /// </summary>
    public partial class BadPaddingException : Exception
    {
        /// <summary>
        /// Creates the exception.
        /// </summary>
        public BadPaddingException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Data of a wrong length for a block cipher.
    /// </summary>
    public partial class IllegalBlockSizeException : Exception
    {
        /// <summary>
        /// Creates the exception.
        /// </summary>
        public IllegalBlockSizeException(string message)
            : base(message)
        {
        }
    }
}

namespace Javax.Crypto.Spec
{
    /// <summary>
    /// A secret key from raw bytes.
    /// </summary>
    public partial class SecretKeySpec : Java.Lang.Object, ISecretKey
    {
        private readonly byte[] key;

        /// <summary>
        /// Wraps a copy of the bytes as a key of the algorithm.
        /// </summary>
        public SecretKeySpec(byte[] key, string algorithm)
        {
            this.key = (byte[])key.Clone();
            Algorithm = algorithm;
        }

        /// <summary>
        /// The algorithm.
        /// </summary>
        public string Algorithm { get; }

        /// <summary>
        /// "RAW".
        /// </summary>
        public string Format
        {
            get { return "RAW"; }
        }

        /// <summary>
        /// A copy of the bytes.
        /// </summary>
        public byte[] GetEncoded()
        {
            return (byte[])key.Clone();
        }
    }
}
