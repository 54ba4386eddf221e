// Stand-in for Xamarin.AndroidX.Biometric (AndroidX.Biometric): the biometric prompt's callback,
// result and crypto object, and the error codes the app compares with.
namespace AndroidX.Biometric
{
    /// <summary>
    /// Error codes of biometric authentication.
    /// </summary>
    public static partial class BiometricConstants
    {
        /// <summary>
        /// The hardware is unavailable.
        /// </summary>
        public const int ErrorHwUnavailable = 1;

        /// <summary>
        /// The operation was cancelled by the system.
        /// </summary>
        public const int ErrorCanceled = 5;

        /// <summary>
        /// Too many attempts; try later.
        /// </summary>
        public const int ErrorLockout = 7;

        /// <summary>
        /// Too many attempts; biometrics are locked until the device credential is used.
        /// </summary>
        public const int ErrorLockoutPermanent = 9;

        /// <summary>
        /// The user cancelled.
        /// </summary>
        public const int ErrorUserCanceled = 10;

        /// <summary>
        /// No biometric is enrolled.
        /// </summary>
        public const int ErrorNoBiometrics = 11;

        /// <summary>
        /// The user pressed the negative button.
        /// </summary>
        public const int ErrorNegativeButton = 13;
    }

    /// <summary>
    /// The system biometric dialog.
    /// </summary>
    public partial class BiometricPrompt : Java.Lang.Object
    {
        /// <summary>
        /// Receives the outcome of an authentication.
        /// </summary>
        public abstract partial class AuthenticationCallback : Java.Lang.Object
        {
            /// <summary>
            /// An unrecoverable error ended the authentication.
            /// </summary>
            public virtual void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString)
            {
            }

            /// <summary>
            /// A biometric was recognised.
            /// </summary>
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }

            /// <summary>
            /// A biometric was not recognised (the prompt stays).
            /// </summary>
            public virtual void OnAuthenticationFailed()
            {
            }
        }

        /// <summary>
        /// The outcome of a successful authentication.
        /// </summary>
        public partial class AuthenticationResult : Java.Lang.Object
        {
            internal AuthenticationResult(CryptoObject cryptoObject)
            {
                CryptoObject = cryptoObject;
            }

            /// <summary>
            /// The crypto object given to Authenticate, unlocked.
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
