// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.Hardware.Fingerprint: the fingerprint manager
// (the stand-in phone has a sensor; enrolment is what the host says) and its callback types.
using Android.StandIn;

namespace AndroidX.Core.Hardware.Fingerprint
{
    /// <summary>
    /// Fingerprint authentication on older Android versions.
    /// </summary>
    public partial class FingerprintManagerCompat : Java.Lang.Object
    {
        private FingerprintManagerCompat()
        {
        }

        /// <summary>
        /// The manager of the context.
        /// </summary>
        public static FingerprintManagerCompat From(Android.Content.Context context)
        {
            return new FingerprintManagerCompat();
        }

        /// <summary>
        /// Whether the phone has a fingerprint sensor (it has).
        /// </summary>
        public bool IsHardwareDetected
        {
            get { return true; }
        }

        /// <summary>
        /// Whether a fingerprint is enrolled (as the host says).
        /// </summary>
        public bool HasEnrolledFingerprints
        {
            get { return HostState.Biometric; }
        }

        /// <summary>
        /// Receives the outcome of an authentication.
        /// </summary>
        public abstract partial class AuthenticationCallback : Java.Lang.Object
        {
            /// <summary>
            /// An unrecoverable error ended the authentication.
            /// </summary>
            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
            {
            }

            /// <summary>
            /// A recoverable problem (e.g. finger moved too fast).
            /// </summary>
            public virtual void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString)
            {
            }

            /// <summary>
            /// A fingerprint was recognised.
            /// </summary>
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }

            /// <summary>
            /// A fingerprint was not recognised.
            /// </summary>
            public virtual void OnAuthenticationFailed()
            {
            }
        }

        /// <summary>
        /// The outcome of a successful authentication.
        /// </summary>
        public sealed partial class AuthenticationResult : Java.Lang.Object
        {
            internal AuthenticationResult(CryptoObject cryptoObject)
            {
                CryptoObject = cryptoObject;
            }

            /// <summary>
            /// The crypto object given to Authenticate.
            /// </summary>
            public CryptoObject CryptoObject { get; }
        }

        /// <summary>
        /// A crypto primitive unlocked by the authentication.
        /// </summary>
        public partial class CryptoObject : Java.Lang.Object
        {
            /// <summary>
            /// Wraps a cipher.
            /// </summary>
            public CryptoObject(Javax.Crypto.Cipher cipher)
            {
                Cipher = cipher;
            }

            /// <summary>
            /// The cipher, or null.
            /// </summary>
            public Javax.Crypto.Cipher Cipher { get; }
        }
    }
}
