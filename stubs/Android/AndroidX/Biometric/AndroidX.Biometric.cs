// Stand-in for Xamarin.AndroidX.Biometric (AndroidX.Biometric): the system biometric prompt, its
// callback, result and crypto object, and the error codes. The stand-in user touches the sensor a
// moment after the prompt shows, or presses its negative button, as the host says
// (Android.StandIn.HostState.Fingerprint).
using System.Threading.Tasks;
using Android.StandIn;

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
        private readonly Java.Util.Concurrent.IExecutor executor;

        private readonly AuthenticationCallback callback;

        /// <summary>
        /// A prompt over the activity whose callbacks run on the executor.
        /// </summary>
        public BiometricPrompt(AndroidX.Fragment.App.FragmentActivity fragmentActivity, Java.Util.Concurrent.IExecutor executor, AuthenticationCallback callback)
        {
            this.executor = executor;
            this.callback = callback;
        }

        /// <summary>
        /// Shows the prompt; a moment later the callback gets OnAuthenticationSucceeded with the crypto
        /// object, or, when the host says the finger is not recognised, OnAuthenticationFailed and then
        /// OnAuthenticationError(ErrorLockout) as after repeated failures; with none enrolled
        /// ErrorNoBiometrics, and when the user presses the negative button ErrorNegativeButton.
        /// </summary>
        public void Authenticate(PromptInfo info, CryptoObject crypto)
        {
            Task.Delay(HostState.BiometricDelayMs).ContinueWith(_ => executor.Execute(new Java.Lang.Runnable(() =>
            {
                if (HostState.Fingerprint == "ok")
                {
                    callback.OnAuthenticationSucceeded(new AuthenticationResult(crypto));
                }
                else if (HostState.Fingerprint == "none")
                {
                    callback.OnAuthenticationError(BiometricConstants.ErrorNoBiometrics, new Java.Lang.String("No fingerprints enrolled."));
                }
                else if (HostState.Fingerprint == "pin")
                {
                    callback.OnAuthenticationError(BiometricConstants.ErrorNegativeButton, new Java.Lang.String(info.NegativeButtonText));
                }
                else
                {
                    callback.OnAuthenticationFailed();
                    callback.OnAuthenticationError(BiometricConstants.ErrorLockout, new Java.Lang.String("Too many attempts. Try again later."));
                }
            })), TaskScheduler.Default);
        }

        /// <summary>
        /// What the prompt shows.
        /// </summary>
        public partial class PromptInfo : Java.Lang.Object
        {
            private PromptInfo(string title, string description, string negativeButtonText)
            {
                Title = title;
                Description = description;
                NegativeButtonText = negativeButtonText;
            }

            /// <summary>
            /// The title.
            /// </summary>
            public string Title { get; }

            /// <summary>
            /// The text under the title.
            /// </summary>
            public string Description { get; }

            /// <summary>
            /// The text of the negative button.
            /// </summary>
            public string NegativeButtonText { get; }

            /// <summary>
            /// Builds a PromptInfo.
            /// </summary>
            public partial class Builder : Java.Lang.Object
            {
                private string title;

                private string description;

                private string negativeButtonText;

                /// <summary>
                /// Sets the title.
                /// </summary>
                public Builder SetTitle(string title)
                {
                    this.title = title;
                    return this;
                }

                /// <summary>
                /// Sets the text under the title.
                /// </summary>
                public Builder SetDescription(string description)
                {
                    this.description = description;
                    return this;
                }

                /// <summary>
                /// Sets the text of the negative button.
                /// </summary>
                public Builder SetNegativeButtonText(string negativeButtonText)
                {
                    this.negativeButtonText = negativeButtonText;
                    return this;
                }

                /// <summary>
                /// The prompt info; it needs a title and a negative button text.
                /// </summary>
                public PromptInfo Build()
                {
                    if (string.IsNullOrEmpty(title))
                    {
                        throw new System.ArgumentException("Title must be set and non-empty.");
                    }
                    if (string.IsNullOrEmpty(negativeButtonText))
                    {
                        throw new System.ArgumentException("Negative text must be set and non-empty.");
                    }
                    return new PromptInfo(title, description, negativeButtonText);
                }
            }
        }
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
