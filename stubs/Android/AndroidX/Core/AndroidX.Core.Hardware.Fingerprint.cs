// Stand-in for Xamarin.AndroidX.Core's AndroidX.Core.Hardware.Fingerprint: the fingerprint manager
// (the stand-in phone has a sensor; enrolment, and whether the finger is recognised, is what the
// host says) and its callback types.
using System.Threading.Tasks;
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
            get { return HostState.Fingerprint != "none"; }
        }

        /// <summary>
        /// Listens to the sensor: a moment later the callback (on the handler's thread, else the UI
        /// thread) gets OnAuthenticationSucceeded, or, when the host says the finger is not
        /// recognised, OnAuthenticationFailed and then OnAuthenticationError(7, lockout) as after
        /// repeated failures; once cancel is cancelled, OnAuthenticationError(5, cancelled) instead.
        /// With none enrolled, or a user who goes for the PIN (HostState.Fingerprint "pin"),
        /// nothing touches the sensor: there is no system prompt to answer.
        /// </summary>
        public void Authenticate(CryptoObject crypto, int flags, AndroidX.Core.OS.CancellationSignal cancel, AuthenticationCallback callback, Android.OS.Handler handler)
        {
            System.Action answer = () =>
            {
                if (cancel != null && cancel.IsCanceled)
                {
                    callback.OnAuthenticationError(5, new Java.Lang.String("Fingerprint operation canceled."));
                }
                else if (HostState.Fingerprint == "ok")
                {
                    callback.OnAuthenticationSucceeded(new AuthenticationResult(crypto));
                }
                else if (HostState.Fingerprint == "wrong")
                {
                    callback.OnAuthenticationFailed();
                    callback.OnAuthenticationError(7, new Java.Lang.String("Too many attempts. Try again later."));
                }
            };
            Task.Delay(HostState.BiometricDelayMs).ContinueWith(_ =>
            {
                if (handler != null)
                {
                    handler.Post(answer);
                }
                else
                {
                    HostState.Post(answer);
                }
            }, TaskScheduler.Default);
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
