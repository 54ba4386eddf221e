// Stand-in for Mono.Android's Java.Security: keys, key pairs, the "EC" key pair generator and key
// factory, SHA256withECDSA signatures, SecureRandom and the "AndroidKeyStore" key store. Real
// cryptography on .NET's System.Security.Cryptography (EC P-256); the key store's keys are kept in a
// file in the app's data folder (Host/AndroidKeyStoreFile.cs), so they last from run to run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Android.StandIn;

namespace Java.Security
{
    /// <summary>
    /// A key.
    /// </summary>
    public partial interface IKey : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The key's algorithm ("EC").
        /// </summary>
        string Algorithm { get; }

        /// <summary>
        /// The name of the encoding GetEncoded returns ("X.509", "PKCS#8"), or null if none.
        /// </summary>
        string Format { get; }

        /// <summary>
        /// The encoded key, or null if the key cannot leave where it is kept.
        /// </summary>
        byte[] GetEncoded();
    }

    /// <summary>
    /// A public key.
    /// </summary>
    public partial interface IPublicKey : IKey
    {
    }

    /// <summary>
    /// A private key.
    /// </summary>
    public partial interface IPrivateKey : IKey
    {
    }

    /// <summary>
    /// An EC public key (P-256); encoded as X.509 SubjectPublicKeyInfo DER.
    /// </summary>
    internal sealed class ECPublicKeyImpl : Java.Lang.Object, IPublicKey
    {
        internal ECPublicKeyImpl(ECParameters parameters)
        {
            Parameters = new ECParameters { Curve = parameters.Curve, Q = parameters.Q };
        }

        internal ECParameters Parameters { get; }

        public string Algorithm
        {
            get { return "EC"; }
        }

        public string Format
        {
            get { return "X.509"; }
        }

        public byte[] GetEncoded()
        {
            using (var ec = ECDsa.Create(Parameters))
            {
                return ec.ExportSubjectPublicKeyInfo();
            }
        }
    }

    /// <summary>
    /// An EC private key (P-256); encoded as PKCS#8, except a key store key, which is not exported.
    /// </summary>
    internal sealed class ECPrivateKeyImpl : Java.Lang.Object, IPrivateKey
    {
        internal ECPrivateKeyImpl(ECParameters parameters, bool inKeyStore)
        {
            Parameters = parameters;
            InKeyStore = inKeyStore;
        }

        internal ECParameters Parameters { get; }

        internal bool InKeyStore { get; }

        public string Algorithm
        {
            get { return "EC"; }
        }

        public string Format
        {
            get { return InKeyStore ? null : "PKCS#8"; }
        }

        public byte[] GetEncoded()
        {
            if (InKeyStore)
            {
                return null;
            }
            using (var ec = ECDsa.Create(Parameters))
            {
                return ec.ExportPkcs8PrivateKey();
            }
        }
    }

    /// <summary>
    /// A public key and its private key.
    /// </summary>
    public sealed partial class KeyPair : Java.Lang.Object
    {
        /// <summary>
        /// Pairs the two keys.
        /// </summary>
        public KeyPair(IPublicKey publicKey, IPrivateKey privateKey)
        {
            Public = publicKey;
            Private = privateKey;
        }

        /// <summary>
        /// The public key.
        /// </summary>
        public IPublicKey Public { get; }

        /// <summary>
        /// The private key.
        /// </summary>
        public IPrivateKey Private { get; }
    }

    /// <summary>
    /// Base of key pair generators.
    /// </summary>
    public abstract partial class KeyPairGeneratorSpi : Java.Lang.Object
    {
    }

    /// <summary>
    /// Generates EC key pairs; with the "AndroidKeyStore" provider the pair is also stored in the
    /// key store under the alias of the KeyGenParameterSpec.
    /// </summary>
    public partial class KeyPairGenerator : KeyPairGeneratorSpi
    {
        private readonly bool androidKeyStore;

        private ECCurve curve = ECCurve.NamedCurves.nistP256;

        private string alias;

        private KeyPairGenerator(string algorithm, bool androidKeyStore)
        {
            Algorithm = algorithm;
            this.androidKeyStore = androidKeyStore;
        }

        /// <summary>
        /// The algorithm ("EC").
        /// </summary>
        public string Algorithm { get; }

        /// <summary>
        /// A generator of the algorithm ("EC" only).
        /// </summary>
        public static KeyPairGenerator GetInstance(string algorithm)
        {
            CryptoNames.RequireEc(algorithm);
            return new KeyPairGenerator(algorithm, false);
        }

        /// <summary>
        /// A generator of the algorithm from the provider ("AndroidKeyStore" keeps the keys).
        /// </summary>
        public static KeyPairGenerator GetInstance(string algorithm, string provider)
        {
            CryptoNames.RequireEc(algorithm);
            if (provider != null && provider != AndroidKeyStoreFile.ProviderName)
            {
                throw new ArgumentException("no such provider: " + provider);
            }
            return new KeyPairGenerator(algorithm, provider == AndroidKeyStoreFile.ProviderName);
        }

        /// <summary>
        /// Sets the key size in bits (256).
        /// </summary>
        public void Initialize(int keysize)
        {
            curve = CryptoNames.CurveOfSize(keysize);
        }

        /// <summary>
        /// Sets the curve (ECGenParameterSpec) or, for the key store, the alias and curve (KeyGenParameterSpec).
        /// </summary>
        public void Initialize(Java.Security.Spec.IAlgorithmParameterSpec @params)
        {
            if (@params is Android.Security.Keystore.KeyGenParameterSpec spec)
            {
                alias = spec.KeystoreAlias;
                if (spec.AlgorithmParameterSpec is Java.Security.Spec.ECGenParameterSpec ecSpec)
                {
                    curve = CryptoNames.CurveOfName(ecSpec.Name);
                }
                else if (spec.KeySize > 0)
                {
                    curve = CryptoNames.CurveOfSize(spec.KeySize);
                }
            }
            else if (@params is Java.Security.Spec.ECGenParameterSpec ecSpec)
            {
                curve = CryptoNames.CurveOfName(ecSpec.Name);
            }
            else
            {
                throw new ArgumentException("unsupported parameter spec: " + @params);
            }
        }

        /// <summary>
        /// Sets the curve; the random source is the system's.
        /// </summary>
        public void Initialize(Java.Security.Spec.IAlgorithmParameterSpec @params, SecureRandom random)
        {
            Initialize(@params);
        }

        /// <summary>
        /// A new key pair (stored under the alias when the provider is the key store).
        /// </summary>
        public KeyPair GenerateKeyPair()
        {
            ECParameters parameters;
            using (var ec = ECDsa.Create(curve))
            {
                parameters = ec.ExportParameters(true);
            }
            if (androidKeyStore)
            {
                if (alias == null)
                {
                    throw new InvalidOperationException("KeyGenParameterSpec with an alias required");
                }
                AndroidKeyStoreFile.Put(alias, parameters);
            }
            return new KeyPair(new ECPublicKeyImpl(parameters), new ECPrivateKeyImpl(parameters, androidKeyStore));
        }
    }

    /// <summary>
    /// Turns encoded keys into keys ("EC").
    /// </summary>
    public partial class KeyFactory : Java.Lang.Object
    {
        private KeyFactory(string algorithm)
        {
            Algorithm = algorithm;
        }

        /// <summary>
        /// The algorithm.
        /// </summary>
        public string Algorithm { get; }

        /// <summary>
        /// A factory of the algorithm ("EC" only).
        /// </summary>
        public static KeyFactory GetInstance(string algorithm)
        {
            CryptoNames.RequireEc(algorithm);
            return new KeyFactory(algorithm);
        }

        /// <summary>
        /// The public key of an X509EncodedKeySpec (SubjectPublicKeyInfo DER).
        /// </summary>
        public IPublicKey GeneratePublic(Java.Security.Spec.IKeySpec keySpec)
        {
            if (!(keySpec is Java.Security.Spec.X509EncodedKeySpec x509))
            {
                throw new ArgumentException("unsupported key spec: " + keySpec);
            }
            using (var ec = ECDsa.Create())
            {
                try
                {
                    ec.ImportSubjectPublicKeyInfo(x509.GetEncoded(), out _);
                }
                catch (CryptographicException ex)
                {
                    throw new ArgumentException("invalid X.509 key: " + ex.Message, ex);
                }
                return new ECPublicKeyImpl(ec.ExportParameters(false));
            }
        }
    }

    /// <summary>
    /// Signs and verifies with "SHA256withECDSA"; signatures are DER sequences of r and s, as Java's.
    /// </summary>
    public partial class Signature : Java.Lang.Object
    {
        private readonly MemoryStream data = new MemoryStream();

        private ECParameters? signKey;

        private ECParameters? verifyKey;

        private Signature(string algorithm)
        {
            Algorithm = algorithm;
        }

        /// <summary>
        /// The algorithm.
        /// </summary>
        public string Algorithm { get; }

        /// <summary>
        /// A signature of the algorithm ("SHA256withECDSA" only).
        /// </summary>
        public static Signature GetInstance(string algorithm)
        {
            if (!string.Equals(algorithm, "SHA256withECDSA", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("no such algorithm: " + algorithm);
            }
            return new Signature(algorithm);
        }

        /// <summary>
        /// Gets ready to sign with the private key.
        /// </summary>
        public void InitSign(IPrivateKey privateKey)
        {
            signKey = CryptoNames.PrivateParameters(privateKey);
            verifyKey = null;
            data.SetLength(0);
        }

        /// <summary>
        /// Gets ready to verify with the public key.
        /// </summary>
        public void InitVerify(IPublicKey publicKey)
        {
            verifyKey = CryptoNames.PublicParameters(publicKey);
            signKey = null;
            data.SetLength(0);
        }

        /// <summary>
        /// Adds data to sign or verify.
        /// </summary>
        public void Update(byte[] data)
        {
            this.data.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Adds part of an array to sign or verify.
        /// </summary>
        public void Update(byte[] data, int off, int len)
        {
            this.data.Write(data, off, len);
        }

        /// <summary>
        /// The DER signature of the data added since InitSign; starts over.
        /// </summary>
        public byte[] Sign()
        {
            if (signKey == null)
            {
                throw new InvalidOperationException("object not initialized for signing");
            }
            using (var ec = ECDsa.Create(signKey.Value))
            {
                var signature = ec.SignData(data.ToArray(), HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
                data.SetLength(0);
                return signature;
            }
        }

        /// <summary>
        /// Whether the DER signature matches the data added since InitVerify; starts over.
        /// </summary>
        public bool Verify(byte[] signature)
        {
            if (verifyKey == null)
            {
                throw new InvalidOperationException("object not initialized for verification");
            }
            using (var ec = ECDsa.Create(verifyKey.Value))
            {
                try
                {
                    return ec.VerifyData(data.ToArray(), signature, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
                }
                catch (CryptographicException)
                {
                    return false;
                }
                finally
                {
                    data.SetLength(0);
                }
            }
        }
    }

    /// <summary>
    /// Cryptographically strong random numbers.
    /// </summary>
    public partial class SecureRandom : Java.Lang.Object
    {
        /// <summary>
        /// A generator seeded by the system.
        /// </summary>
        public SecureRandom()
        {
        }

        /// <summary>
        /// Fills the array with random bytes.
        /// </summary>
        public void NextBytes(byte[] bytes)
        {
            RandomNumberGenerator.Fill(bytes);
        }
    }

    /// <summary>
    /// A key store; only "AndroidKeyStore", whose entries are the key pairs generated with that
    /// provider.
    /// </summary>
    public partial class KeyStore : Java.Lang.Object
    {
        private KeyStore(string type)
        {
            Type = type;
        }

        /// <summary>
        /// The store's type.
        /// </summary>
        public string Type { get; }

        /// <summary>
        /// The store of the type ("AndroidKeyStore" only).
        /// </summary>
        public static KeyStore GetInstance(string type)
        {
            if (type != AndroidKeyStoreFile.ProviderName)
            {
                throw new ArgumentException(type + " not found");
            }
            return new KeyStore(type);
        }

        /// <summary>
        /// Opens the store (the Android key store takes no parameter).
        /// </summary>
        public void Load(ILoadStoreParameter param)
        {
        }

        /// <summary>
        /// The aliases of the entries.
        /// </summary>
        public Java.Util.IEnumeration Aliases()
        {
            return new AliasEnumeration(AndroidKeyStoreFile.Aliases());
        }

        /// <summary>
        /// Whether an entry has the alias.
        /// </summary>
        public bool ContainsAlias(string alias)
        {
            return AndroidKeyStoreFile.Contains(alias);
        }

        /// <summary>
        /// Removes the entry.
        /// </summary>
        public void DeleteEntry(string alias)
        {
            AndroidKeyStoreFile.Delete(alias);
        }

        /// <summary>
        /// The entry of a key pair (a PrivateKeyEntry), or null.
        /// </summary>
        public IEntry GetEntry(string alias, IProtectionParameter protParam)
        {
            var parameters = AndroidKeyStoreFile.Get(alias);
            if (parameters == null)
            {
                return null;
            }
            return new PrivateKeyEntry(new ECPrivateKeyImpl(parameters.Value, true), new Java.Security.Cert.StandInCertificate(new ECPublicKeyImpl(parameters.Value)));
        }

        /// <summary>
        /// The entry's private key, or null.
        /// </summary>
        public IKey GetKey(string alias, char[] password)
        {
            return (GetEntry(alias, null) as PrivateKeyEntry)?.PrivateKey;
        }

        /// <summary>
        /// The entry's certificate (it holds the public key), or null.
        /// </summary>
        public Java.Security.Cert.Certificate GetCertificate(string alias)
        {
            return (GetEntry(alias, null) as PrivateKeyEntry)?.Certificate;
        }

        /// <summary>
        /// An entry of a key store.
        /// </summary>
        public partial interface IEntry : Android.Runtime.IJavaObject
        {
        }

        /// <summary>
        /// Parameters of Load.
        /// </summary>
        public partial interface ILoadStoreParameter : Android.Runtime.IJavaObject
        {
        }

        /// <summary>
        /// How an entry is protected.
        /// </summary>
        public partial interface IProtectionParameter : Android.Runtime.IJavaObject
        {
        }

        /// <summary>
        /// A private key with its certificate.
        /// </summary>
        public sealed partial class PrivateKeyEntry : Java.Lang.Object, IEntry
        {
            /// <summary>
            /// Creates the entry.
            /// </summary>
            public PrivateKeyEntry(IPrivateKey privateKey, Java.Security.Cert.Certificate certificate)
            {
                PrivateKey = privateKey;
                Certificate = certificate;
            }

            /// <summary>
            /// The private key.
            /// </summary>
            public IPrivateKey PrivateKey { get; }

            /// <summary>
            /// The certificate of the public key.
            /// </summary>
            public Java.Security.Cert.Certificate Certificate { get; }
        }

        /// <summary>
        /// The aliases, one after the other.
        /// </summary>
        private sealed class AliasEnumeration : Java.Lang.Object, Java.Util.IEnumeration
        {
            private readonly Queue<string> aliases;

            internal AliasEnumeration(IEnumerable<string> aliases)
            {
                this.aliases = new Queue<string>(aliases);
            }

            public bool HasMoreElements
            {
                get { return aliases.Count > 0; }
            }

            public Java.Lang.Object NextElement()
            {
                return new AliasName(aliases.Dequeue());
            }
        }

        /// <summary>
        /// An alias as a Java object (its ToString is the alias).
        /// </summary>
        private sealed class AliasName : Java.Lang.Object
        {
            private readonly string alias;

            internal AliasName(string alias)
            {
                this.alias = alias;
            }

            public override string ToString()
            {
                return alias;
            }
        }
    }

    /// <summary>
    /// Names of curves and algorithms, and the .NET parameters of keys.
    /// </summary>
    internal static class CryptoNames
    {
        internal static void RequireEc(string algorithm)
        {
            if (!string.Equals(algorithm, "EC", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("no such algorithm: " + algorithm);
            }
        }

        internal static ECCurve CurveOfName(string name)
        {
            switch (name?.ToLowerInvariant())
            {
                case "secp256r1":
                case "prime256v1":
                case "p-256":
                    return ECCurve.NamedCurves.nistP256;
                default:
                    throw new ArgumentException("unsupported curve: " + name);
            }
        }

        internal static ECCurve CurveOfSize(int keysize)
        {
            if (keysize != 256)
            {
                throw new ArgumentException("unsupported key size: " + keysize);
            }
            return ECCurve.NamedCurves.nistP256;
        }

        internal static ECParameters PrivateParameters(IKey key)
        {
            if (key is ECPrivateKeyImpl privateKey)
            {
                return privateKey.Parameters;
            }
            throw new ArgumentException("not an EC private key: " + key);
        }

        internal static ECParameters PublicParameters(IKey key)
        {
            if (key is ECPublicKeyImpl publicKey)
            {
                return publicKey.Parameters;
            }
            throw new ArgumentException("not an EC public key: " + key);
        }
    }
}
