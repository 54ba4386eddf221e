// Stand-in for Mono.Android's Javax.Crypto: "ECDH" key agreement (the raw shared x-coordinate, as
// Java gives it), secret keys, the "AES" key generator (also into the Android key store), the
// cipher the app hands to a biometric prompt, and the exceptions the app names.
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
    /// Generates secret keys ("AES"); with the "AndroidKeyStore" provider the key is stored in the
    /// key store under the alias of the KeyGenParameterSpec and cannot be exported.
    /// </summary>
    public partial class KeyGenerator : Java.Lang.Object
    {
        private readonly bool androidKeyStore;

        private int keySize = 256;

        private string alias;

        private KeyGenerator(string algorithm, bool androidKeyStore)
        {
            Algorithm = algorithm;
            this.androidKeyStore = androidKeyStore;
        }

        /// <summary>
        /// The algorithm.
        /// </summary>
        public string Algorithm { get; }

        /// <summary>
        /// A generator of the algorithm ("AES") from the provider ("AndroidKeyStore" keeps the keys).
        /// </summary>
        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            if (!string.Equals(algorithm, "AES", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("no such algorithm: " + algorithm);
            }
            if (provider != null && provider != Android.StandIn.AndroidKeyStoreFile.ProviderName)
            {
                throw new ArgumentException("no such provider: " + provider);
            }
            return new KeyGenerator(algorithm, provider == Android.StandIn.AndroidKeyStoreFile.ProviderName);
        }

        /// <summary>
        /// Sets the alias and size (KeyGenParameterSpec).
        /// </summary>
        public void Init(Java.Security.Spec.IAlgorithmParameterSpec @params)
        {
            if (!(@params is Android.Security.Keystore.KeyGenParameterSpec spec))
            {
                throw new ArgumentException("unsupported parameter spec: " + @params);
            }
            alias = spec.KeystoreAlias;
            if (spec.KeySize > 0)
            {
                keySize = spec.KeySize;
            }
        }

        /// <summary>
        /// A new key (stored under the alias when the provider is the key store).
        /// </summary>
        public ISecretKey GenerateKey()
        {
            var key = new byte[keySize / 8];
            RandomNumberGenerator.Fill(key);
            if (androidKeyStore)
            {
                if (alias == null)
                {
                    throw new InvalidOperationException("KeyGenParameterSpec with an alias required");
                }
                Android.StandIn.AndroidKeyStoreFile.PutSecret(alias, key);
                return new KeyStoreSecretKey(key, Algorithm);
            }
            return new Javax.Crypto.Spec.SecretKeySpec(key, Algorithm);
        }
    }

    /// <summary>
    /// A secret key kept in the Android key store: usable, not exportable.
    /// </summary>
    internal sealed class KeyStoreSecretKey : Java.Lang.Object, ISecretKey
    {
        internal KeyStoreSecretKey(byte[] key, string algorithm)
        {
            Key = key;
            Algorithm = algorithm;
        }

        internal byte[] Key { get; }

        public string Algorithm { get; }

        public string Format
        {
            get { return null; }
        }

        public byte[] GetEncoded()
        {
            return null;
        }
    }

    /// <summary>
    /// What a cipher is initialised for.
    /// </summary>
    public enum CipherMode
    {
        /// <summary>Encryption.</summary>
        EncryptMode = 1,
        /// <summary>Decryption.</summary>
        DecryptMode = 2,
    }

    /// <summary>
    /// A cipher ("AES/CBC/PKCS7Padding"): the app makes one and hands it to a biometric prompt.
    /// </summary>
    public partial class Cipher : Java.Lang.Object
    {
        private Cipher(string transformation)
        {
            Algorithm = transformation;
        }

        /// <summary>
        /// The transformation.
        /// </summary>
        public string Algorithm { get; }

        /// <summary>
        /// The mode it was initialised for, or 0.
        /// </summary>
        internal CipherMode Mode { get; private set; }

        /// <summary>
        /// The IV: random for encryption.
        /// </summary>
        internal byte[] IV { get; private set; }

        /// <summary>
        /// A cipher of the transformation ("AES/CBC/PKCS7Padding" or "AES/CBC/PKCS5Padding").
        /// </summary>
        public static Cipher GetInstance(string transformation)
        {
            var parts = transformation?.Split('/');
            if (parts == null || parts.Length != 3 || !string.Equals(parts[0], "AES", StringComparison.OrdinalIgnoreCase)
                || !string.Equals(parts[1], "CBC", StringComparison.OrdinalIgnoreCase)
                || !(string.Equals(parts[2], "PKCS7Padding", StringComparison.OrdinalIgnoreCase) || string.Equals(parts[2], "PKCS5Padding", StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("no such transformation: " + transformation);
            }
            return new Cipher(transformation);
        }

        /// <summary>
        /// Initialises the cipher with an AES key (for encryption with a fresh random IV).
        /// </summary>
        public void Init(CipherMode opmode, Java.Security.IKey key)
        {
            if (!(key is KeyStoreSecretKey) && !(key is Javax.Crypto.Spec.SecretKeySpec))
            {
                throw new ArgumentException("not an AES key: " + key);
            }
            Mode = opmode;
            Key = key is KeyStoreSecretKey stored ? stored.Key : key.GetEncoded();
            IV = new byte[16];
            RandomNumberGenerator.Fill(IV);
        }

        private byte[] Key;

        /// <summary>
        /// Encrypts or decrypts the input in one step (AES-CBC, PKCS7 padding).
        /// </summary>
        public byte[] DoFinal(byte[] input)
        {
            if (Key == null)
            {
                throw new Java.Lang.IllegalStateException("Cipher not initialized");
            }
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                return Mode == CipherMode.DecryptMode ? aes.DecryptCbc(input, IV) : aes.EncryptCbc(input, IV);
            }
        }
    }

    /// <summary>
    /// Bad padding in decrypted data.
    /// </summary>
    public partial class BadPaddingException : Java.Lang.Exception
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
    public partial class IllegalBlockSizeException : Java.Lang.Exception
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
